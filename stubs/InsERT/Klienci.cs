// Stand-in for the nexo SDK: the manager of Podmiot records (companies and persons) of a session's database.
using System;
using System.Collections.Generic;
using System.Linq;
using InsERT.Moria.ModelDanych;
using InsERT.Moria.Sfera;

namespace InsERT.Moria.Klienci
{
    /// <summary>
    /// Records are handed out and stored as copies: a change counts only once Zapisz accepts it.
    /// </summary>
    public interface IPodmioty
    {
        IEnumerable<Podmiot> Wszystkie();
        Podmiot UtworzFirme();
        Podmiot UtworzOsobe();

        /// <summary>
        /// Adds a new record or replaces the stored one with the same Id. Refuses a company without
        /// Nazwa and a person without Nazwisko.
        /// </summary>
        void Zapisz(Podmiot podmiot);
    }

    internal class Podmioty : IPodmioty
    {
        private readonly BazaDanych baza;

        internal Podmioty(BazaDanych baza)
        {
            this.baza = baza;
        }

        public IEnumerable<Podmiot> Wszystkie()
        {
            lock (baza)
            {
                return baza.Podmioty.Select(p => p.Kopia()).ToList();
            }
        }

        public Podmiot UtworzFirme()
        {
            return new Podmiot { Osoba = false };
        }

        public Podmiot UtworzOsobe()
        {
            return new Podmiot { Osoba = true };
        }

        public void Zapisz(Podmiot podmiot)
        {
            if (podmiot == null)
                throw new ArgumentNullException("podmiot");
            if (!podmiot.Osoba && string.IsNullOrWhiteSpace(podmiot.Nazwa))
                throw new InvalidOperationException("Nie można zapisać firmy bez nazwy.");
            if (podmiot.Osoba && string.IsNullOrWhiteSpace(podmiot.Nazwisko))
                throw new InvalidOperationException("Nie można zapisać osoby bez nazwiska.");

            lock (baza)
            {
                if (podmiot.Id == 0)
                {
                    podmiot.Id = ++baza.OstatnieIdPodmiotu;
                    baza.Podmioty.Add(podmiot.Kopia());
                    return;
                }
                int i = baza.Podmioty.FindIndex(p => p.Id == podmiot.Id);
                if (i < 0)
                    throw new InvalidOperationException("Podmiot o identyfikatorze " + podmiot.Id + " nie istnieje.");
                baza.Podmioty[i] = podmiot.Kopia();
            }
        }
    }
}
