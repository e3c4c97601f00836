// Stand-in for the nexo SDK: an open session (Uchwyt) on one database kept in memory for the life of the process.
using System;
using System.Collections.Generic;
using InsERT.Moria.CennikiICeny;
using InsERT.Moria.Klienci;
using InsERT.Moria.ModelDanych;
using InsERT.Moria.PolaWlasne2;

namespace InsERT.Moria.Sfera
{
    /// <summary>
    /// The operator logged in to a session.
    /// </summary>
    public class Operator
    {
        internal Operator(int id, string nazwa)
        {
            Id = id;
            Nazwa = nazwa;
        }

        public int Id { get; private set; }
        public string Nazwa { get; private set; }
    }

    /// <summary>
    /// An open session. Otworz connects to a server and database, ZalogujOperatora signs an
    /// operator in; only then does PodajObiektTypu hand out the session's objects.
    /// </summary>
    public class Uchwyt
    {
        private static readonly Dictionary<string, BazaDanych> bazy = new Dictionary<string, BazaDanych>();

        private readonly BazaDanych baza;

        private Uchwyt(BazaDanych baza)
        {
            this.baza = baza;
        }

        public Operator Operator { get; private set; }

        public bool Otwarty { get; private set; }

        /// <summary>
        /// Opens a session on the database; a database not seen before in this process starts empty.
        /// With SQL login a user name is required; passwords are not checked.
        /// </summary>
        public static Uchwyt Otworz(string serwer, string baza, bool autentykacjaWindows, string uzytkownikSql, string hasloSql)
        {
            if (string.IsNullOrWhiteSpace(serwer))
                throw new ArgumentException("Nie podano serwera SQL.");
            if (string.IsNullOrWhiteSpace(baza))
                throw new ArgumentException("Nie podano bazy danych.");
            if (!autentykacjaWindows && string.IsNullOrWhiteSpace(uzytkownikSql))
                throw new ArgumentException("Nie podano użytkownika SQL.");

            string klucz = serwer.Trim().ToUpperInvariant() + "|" + baza.Trim().ToUpperInvariant();
            lock (bazy)
            {
                BazaDanych bd;
                if (!bazy.TryGetValue(klucz, out bd))
                {
                    bd = new BazaDanych();
                    bazy.Add(klucz, bd);
                }
                return new Uchwyt(bd) { Otwarty = true };
            }
        }

        /// <summary>
        /// Sign-in stand-in: any non-empty name is accepted with any password. The id is computed
        /// from the name (FNV-1a, 1..int.MaxValue), so a name gets the same id in every run.
        /// </summary>
        public bool ZalogujOperatora(string nazwa, string haslo)
        {
            if (!Otwarty || string.IsNullOrWhiteSpace(nazwa))
                return false;
            uint skrot = 2166136261;
            foreach (char znak in nazwa)
                skrot = unchecked((skrot ^ znak) * 16777619);
            Operator = new Operator((int)(skrot % int.MaxValue) + 1, nazwa);
            return true;
        }

        public void Zamknij()
        {
            Otwarty = false;
            Operator = null;
        }

        /// <summary>
        /// Gives ICenniki, IZaawansowanePolaWlasne or IPodmioty working on the session's database.
        /// </summary>
        public T PodajObiektTypu<T>()
        {
            if (!Otwarty || Operator == null)
                throw new InvalidOperationException("Sfera nie jest uruchomiona: brak zalogowanego operatora.");
            if (typeof(T) == typeof(ICenniki))
                return (T)(object)new Cenniki(baza);
            if (typeof(T) == typeof(IZaawansowanePolaWlasne))
                return (T)(object)new ZaawansowanePolaWlasne(baza);
            if (typeof(T) == typeof(IPodmioty))
                return (T)(object)new Podmioty(baza);
            throw new NotSupportedException("Sfera nie udostępnia obiektu typu " + typeof(T).FullName + ".");
        }
    }

    /// <summary>
    /// The data of one database; every access locks the instance.
    /// </summary>
    internal class BazaDanych
    {
        public readonly List<Cennik> Cenniki = new List<Cennik>();
        public readonly List<ZaawansowanePoleWlasne> PolaWlasne = new List<ZaawansowanePoleWlasne>();
        public readonly List<Podmiot> Podmioty = new List<Podmiot>();
        public int OstatnieIdPodmiotu;
    }
}
