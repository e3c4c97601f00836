// Stand-in for the nexo SDK: advanced custom fields, defined per record type in a session's database.
using System;
using System.Collections.Generic;
using System.Linq;
using InsERT.Moria.ModelDanych;
using InsERT.Moria.Sfera;

namespace InsERT.Moria.PolaWlasne2
{
    public interface IZaawansowanePoleWlasne
    {
        string Nazwa { get; }
    }

    public interface IZaawansowanePolaWlasne
    {
        /// <summary>True for the record types that can carry advanced custom fields (Podmiot).</summary>
        bool ObslugujeZaawansowanePolaWlasne(Type typ);

        /// <summary>True when the database defines at least one field for the type.</summary>
        bool PosiadaZaawansowanePolaWlasne(Type typ);

        IEnumerable<IZaawansowanePoleWlasne> PobierzZaawansowanePolaWlasne<T>();

        /// <summary>Defines a field for records of type T; refuses an empty or repeated name.</summary>
        IZaawansowanePoleWlasne DodajZaawansowanePoleWlasne<T>(string nazwa);

        /// <summary>Sets a field's value on a record; refuses a field the database does not define.</summary>
        void UstawWartosc(Podmiot podmiot, string nazwaPola, string wartosc);

        /// <summary>The record's value of the field, or null when it has none.</summary>
        string PodajWartosc(Podmiot podmiot, string nazwaPola);
    }

    internal class ZaawansowanePoleWlasne : IZaawansowanePoleWlasne
    {
        public Type Typ { get; set; }
        public string Nazwa { get; set; }
    }

    internal class ZaawansowanePolaWlasne : IZaawansowanePolaWlasne
    {
        private readonly BazaDanych baza;

        internal ZaawansowanePolaWlasne(BazaDanych baza)
        {
            this.baza = baza;
        }

        public bool ObslugujeZaawansowanePolaWlasne(Type typ)
        {
            return typ == typeof(Podmiot);
        }

        public bool PosiadaZaawansowanePolaWlasne(Type typ)
        {
            lock (baza)
            {
                return ObslugujeZaawansowanePolaWlasne(typ) && baza.PolaWlasne.Any(p => p.Typ == typ);
            }
        }

        public IEnumerable<IZaawansowanePoleWlasne> PobierzZaawansowanePolaWlasne<T>()
        {
            lock (baza)
            {
                return baza.PolaWlasne.Where(p => p.Typ == typeof(T)).ToList();
            }
        }

        public IZaawansowanePoleWlasne DodajZaawansowanePoleWlasne<T>(string nazwa)
        {
            if (!ObslugujeZaawansowanePolaWlasne(typeof(T)))
                throw new NotSupportedException("Typ " + typeof(T).Name + " nie obsługuje zaawansowanych pól własnych.");
            if (string.IsNullOrWhiteSpace(nazwa))
                throw new ArgumentException("Pole własne musi mieć nazwę.");
            lock (baza)
            {
                if (baza.PolaWlasne.Any(p => p.Typ == typeof(T) && p.Nazwa == nazwa))
                    throw new InvalidOperationException("Pole własne \"" + nazwa + "\" już istnieje.");
                ZaawansowanePoleWlasne pole = new ZaawansowanePoleWlasne { Typ = typeof(T), Nazwa = nazwa };
                baza.PolaWlasne.Add(pole);
                return pole;
            }
        }

        public void UstawWartosc(Podmiot podmiot, string nazwaPola, string wartosc)
        {
            lock (baza)
            {
                if (!baza.PolaWlasne.Any(p => p.Typ == typeof(Podmiot) && p.Nazwa == nazwaPola))
                    throw new InvalidOperationException("Brak zaawansowanego pola własnego \"" + nazwaPola + "\" dla podmiotów.");
            }
            podmiot.WartosciPolWlasnych[nazwaPola] = wartosc;
        }

        public string PodajWartosc(Podmiot podmiot, string nazwaPola)
        {
            string wartosc;
            return podmiot.WartosciPolWlasnych.TryGetValue(nazwaPola, out wartosc) ? wartosc : null;
        }
    }
}
