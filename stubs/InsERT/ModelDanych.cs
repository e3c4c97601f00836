// Stand-in for the nexo SDK: the record types of the data model (a price list and Podmiot, one type for companies and persons).
using System.Collections.Generic;

namespace InsERT.Moria.ModelDanych
{
    public class Cennik
    {
        public string Tytul { get; set; }
    }

    /// <summary>
    /// A company (Osoba false: Nazwa, NazwaPelna) or a person (Osoba true: Imie, Nazwisko, PESEL).
    /// Made by IPodmioty.UtworzFirme / UtworzOsobe; Id is 0 until the record is first saved.
    /// </summary>
    public class Podmiot
    {
        public int Id { get; internal set; }
        public bool Osoba { get; internal set; }

        public string Nazwa { get; set; }
        public string NazwaPelna { get; set; }
        public string Imie { get; set; }
        public string Nazwisko { get; set; }
        public string NIP { get; set; }
        public string PESEL { get; set; }
        public string Symbol { get; set; }
        public string Grupa { get; set; }
        public string Uwagi { get; set; }
        public bool Klient { get; set; }

        public Adres Adres { get; private set; } = new Adres();
        public AdresDodatkowy AdresDodatkowy { get; private set; } = new AdresDodatkowy();
        public Kontakt Kontakt { get; private set; } = new Kontakt();
        public RachunekBankowy Rachunek { get; private set; } = new RachunekBankowy();

        /// <summary>Sales procedure codes JPK 1-5 at indexes 0-4.</summary>
        public string[] ProceduryJPKSprzedazy { get; private set; } = new string[5];
        /// <summary>Purchase procedure codes JPK 1-2 at indexes 0-1.</summary>
        public string[] ProceduryJPKZakupu { get; private set; } = new string[2];
        /// <summary>Features 1-5 at indexes 0-4.</summary>
        public string[] Cechy { get; private set; } = new string[5];
        /// <summary>Custom fields 1-8 at indexes 0-7.</summary>
        public string[] PolaWlasne { get; private set; } = new string[8];
        /// <summary>Photos 1-5 (image file bytes) at indexes 0-4; null where there is none.</summary>
        public byte[][] Zdjecia { get; private set; } = new byte[5][];

        /// <summary>Advanced custom field values by field name; read and written through IZaawansowanePolaWlasne.</summary>
        internal Dictionary<string, string> WartosciPolWlasnych { get; private set; } = new Dictionary<string, string>();

        /// <summary>
        /// A separate copy, so a record handed out is stored only by IPodmioty.Zapisz.
        /// </summary>
        internal Podmiot Kopia()
        {
            Podmiot p = (Podmiot)MemberwiseClone();
            p.Adres = (Adres)Adres.Kopia();
            p.AdresDodatkowy = (AdresDodatkowy)AdresDodatkowy.Kopia();
            p.Kontakt = (Kontakt)Kontakt.Kopia();
            p.Rachunek = (RachunekBankowy)Rachunek.Kopia();
            p.ProceduryJPKSprzedazy = (string[])ProceduryJPKSprzedazy.Clone();
            p.ProceduryJPKZakupu = (string[])ProceduryJPKZakupu.Clone();
            p.Cechy = (string[])Cechy.Clone();
            p.PolaWlasne = (string[])PolaWlasne.Clone();
            p.Zdjecia = (byte[][])Zdjecia.Clone();
            p.WartosciPolWlasnych = new Dictionary<string, string>(WartosciPolWlasnych);
            return p;
        }
    }

    public abstract class CzescPodmiotu
    {
        internal object Kopia()
        {
            return MemberwiseClone();
        }
    }

    public class Adres : CzescPodmiotu
    {
        public string Ulica { get; set; }
        public string NrDomu { get; set; }
        public string NrLokalu { get; set; }
        public string KodPocztowy { get; set; }
        public string Miasto { get; set; }
        public string Poczta { get; set; }
        public string Wojewodztwo { get; set; }
        public string Kraj { get; set; }
    }

    public class AdresDodatkowy : CzescPodmiotu
    {
        public string Nazwa { get; set; }
        public string Ulica { get; set; }
        public string NrDomu { get; set; }
        public string NrLokalu { get; set; }
        public string KodPocztowy { get; set; }
        public string Miejscowosc { get; set; }
        public string Poczta { get; set; }
        public string Wojewodztwo { get; set; }
        public string Panstwo { get; set; }
        public string Typ { get; set; }
        public bool Podstawowy { get; set; }
    }

    public class Kontakt : CzescPodmiotu
    {
        public string NumerLubAdres { get; set; }
        public string Rodzaj { get; set; }
        public bool Podstawowy { get; set; }
    }

    public class RachunekBankowy : CzescPodmiotu
    {
        public string Numer { get; set; }
        public string Nazwa { get; set; }
    }
}
