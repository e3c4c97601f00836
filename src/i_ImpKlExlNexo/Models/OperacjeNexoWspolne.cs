using System;
using System.Data;
using System.IO;
using System.Linq;
using InsERT.Moria.Klienci;
using InsERT.Moria.ModelDanych;
using InsERT.Moria.PolaWlasne2;

namespace i_ImpKlExlNexo.Models
{
    /// <summary>
    /// Writes one sheet row into nexo as a Podmiot, for OperacjeNexoKlient (companies) and
    /// OperacjeNexoOsoba (persons). The row's columns are the mapping's property names; a column
    /// the row lacks leaves its field as it is, DBNull and blanks are written as "".
    /// </summary>
    internal static class OperacjeNexoWspolne
    {
        private const string SufiksPW = "_Wartosc";

        /// <summary>
        /// Returns the log line. A row nexo refuses throws before anything is counted or saved.
        /// </summary>
        internal static string ZapiszKartoteke(DataRow row, bool pomijaj, bool osoba, int nrLinii, ref int iIleWczytano, ref int iIlePominieto)
        {
            if (!NexoHelperClass.Core.NexoHelperClass.CzySferaUruchomiona())
                throw new InvalidOperationException("Brak połączenia ze sferą nexo");
            var sfera = NexoHelperClass.Core.NexoHelperClass.Sfera;
            IPodmioty podmioty = sfera.PodajObiektTypu<IPodmioty>();

            Podmiot p = Znajdz(podmioty, osoba, Wartosc(row, "WyszukiwaniePo"));
            if (p != null && pomijaj)
            {
                iIlePominieto++;
                return "Linia " + nrLinii + ": pominięto istniejącą kartotekę \"" + Opis(p) + "\"";
            }

            bool nowy = p == null;
            if (nowy)
                p = osoba ? podmioty.UtworzOsobe() : podmioty.UtworzFirme();
            UstawPola(row, p, sfera.PodajObiektTypu<IZaawansowanePolaWlasne>());
            podmioty.Zapisz(p);
            iIleWczytano++;
            return "Linia " + nrLinii + ": " + (nowy ? "dodano" : "zaktualizowano") + " kartotekę \"" + Opis(p) + "\"";
        }

        /// <summary>
        /// WyszukiwaniePo is compared with the record's Symbol and NIP, and for persons also PESEL,
        /// ignoring case, spaces and dashes; only records of the same kind are searched. Without a
        /// value the row is a new record.
        /// </summary>
        private static Podmiot Znajdz(IPodmioty podmioty, bool osoba, string szukane)
        {
            string klucz = Normalizuj(szukane);
            if (klucz == "")
                return null;
            return podmioty.Wszystkie().FirstOrDefault(p => p.Osoba == osoba
                && (Normalizuj(p.Symbol) == klucz || Normalizuj(p.NIP) == klucz || (osoba && Normalizuj(p.PESEL) == klucz)));
        }

        private static void UstawPola(DataRow row, Podmiot p, IZaawansowanePolaWlasne zpw)
        {
            Ustaw(row, "Nazwa", v => p.Nazwa = v);
            Ustaw(row, "NazwaPelna", v => p.NazwaPelna = v);
            Ustaw(row, "Imie", v => p.Imie = v);
            Ustaw(row, "Nazwisko", v => p.Nazwisko = v);
            Ustaw(row, "NIP", v => p.NIP = v);
            Ustaw(row, "PESEL", v => p.PESEL = v);
            Ustaw(row, "Symbol", v => p.Symbol = v);
            Ustaw(row, "Grupa", v => p.Grupa = v);
            Ustaw(row, "Uwagi", v => p.Uwagi = v);
            // Klient (persons' mapping): whether the person is a customer; "1", "tak", "true", "x" mean yes.
            Ustaw(row, "Klient", v => p.Klient = CzyTak(v));

            Ustaw(row, "Ulica", v => p.Adres.Ulica = v);
            Ustaw(row, "NrDomu", v => p.Adres.NrDomu = v);
            Ustaw(row, "NrLokalu", v => p.Adres.NrLokalu = v);
            Ustaw(row, "KodPocztowy", v => p.Adres.KodPocztowy = v);
            Ustaw(row, "Miasto", v => p.Adres.Miasto = v);
            Ustaw(row, "Poczta", v => p.Adres.Poczta = v);
            Ustaw(row, "Wojewodztwo", v => p.Adres.Wojewodztwo = v);
            Ustaw(row, "Kraj", v => p.Adres.Kraj = v);

            Ustaw(row, "NazwaDodatkowa", v => p.AdresDodatkowy.Nazwa = v);
            Ustaw(row, "UlicaDodatkowa", v => p.AdresDodatkowy.Ulica = v);
            Ustaw(row, "NrDomuDodatkowy", v => p.AdresDodatkowy.NrDomu = v);
            Ustaw(row, "NrLokaluDodatkowy", v => p.AdresDodatkowy.NrLokalu = v);
            Ustaw(row, "KodPocztowyDodatkowy", v => p.AdresDodatkowy.KodPocztowy = v);
            Ustaw(row, "MiejscowoscDodatkowa", v => p.AdresDodatkowy.Miejscowosc = v);
            Ustaw(row, "PocztaDodatkowa", v => p.AdresDodatkowy.Poczta = v);
            Ustaw(row, "WojewodztwoDodatkowe", v => p.AdresDodatkowy.Wojewodztwo = v);
            Ustaw(row, "PanstwoDodatkowe", v => p.AdresDodatkowy.Panstwo = v);
            Ustaw(row, "TypAdresu", v => p.AdresDodatkowy.Typ = v);
            Ustaw(row, "Podstawowy", v => p.AdresDodatkowy.Podstawowy = CzyTak(v));

            Ustaw(row, "NumerLubAdres", v => p.Kontakt.NumerLubAdres = v);
            Ustaw(row, "Rodzaj", v => p.Kontakt.Rodzaj = v);
            Ustaw(row, "KontaktPodstawowy", v => p.Kontakt.Podstawowy = CzyTak(v));

            Ustaw(row, "Numer", v => p.Rachunek.Numer = v);
            Ustaw(row, "NazwaRachunku", v => p.Rachunek.Nazwa = v);

            for (int i = 0; i < 8; i++)
            {
                if (i < 5)
                {
                    Ustaw(row, "ProceduraSprzedazyJPK" + (i + 1), v => p.ProceduryJPKSprzedazy[i] = v);
                    Ustaw(row, "Cecha" + (i + 1), v => p.Cechy[i] = v);
                    Ustaw(row, "Zdjecie" + (i + 1), v => p.Zdjecia[i] = CzytajZdjecie(v));
                }
                if (i < 2)
                    Ustaw(row, "ProceduraZakupuJPK" + (i + 1), v => p.ProceduryJPKZakupu[i] = v);
                Ustaw(row, "PoleWlasne" + (i + 1), v => p.PolaWlasne[i] = v);
            }

            // Advanced custom fields come as <key>_Wartosc, the key being the field's Nazwa with '_' for spaces.
            IZaawansowanePoleWlasne[] polaZPW = null;
            foreach (DataColumn kolumna in row.Table.Columns)
            {
                string nazwa = kolumna.ColumnName;
                if (!nazwa.EndsWith(SufiksPW) || nazwa.Length == SufiksPW.Length)
                    continue;
                string klucz = nazwa.Substring(0, nazwa.Length - SufiksPW.Length);
                polaZPW = polaZPW ?? zpw.PobierzZaawansowanePolaWlasne<Podmiot>().ToArray();
                IZaawansowanePoleWlasne pole = polaZPW.FirstOrDefault(x => x.Nazwa.Replace(" ", "_") == klucz);
                if (pole == null)
                    throw new InvalidOperationException("Brak zaawansowanego pola własnego \"" + klucz + "\" w nexo");
                zpw.UstawWartosc(p, pole.Nazwa, Wartosc(row, nazwa));
            }
        }

        private static void Ustaw(DataRow row, string kolumna, Action<string> ustaw)
        {
            if (row.Table.Columns.Contains(kolumna))
                ustaw(Wartosc(row, kolumna));
        }

        /// <summary>
        /// The cell as trimmed text: "" for DBNull and blanks, null when the row has no such column.
        /// </summary>
        private static string Wartosc(DataRow row, string kolumna)
        {
            if (!row.Table.Columns.Contains(kolumna))
                return null;
            object o = row[kolumna];
            return (o == null || o == DBNull.Value) ? "" : o.ToString().Trim();
        }

        /// <summary>
        /// The cell holds an image file's path; its bytes are stored. An empty cell removes the photo.
        /// </summary>
        private static byte[] CzytajZdjecie(string sciezka)
        {
            if (sciezka == "")
                return null;
            if (!File.Exists(sciezka))
                throw new FileNotFoundException("Brak pliku zdjęcia: " + sciezka, sciezka);
            return File.ReadAllBytes(sciezka);
        }

        private static bool CzyTak(string v)
        {
            return new[] { "1", "tak", "t", "true", "prawda", "x", "yes", "y" }.Contains(v.ToLowerInvariant());
        }

        private static string Normalizuj(string v)
        {
            return (v ?? "").Replace(" ", "").Replace("-", "").ToUpperInvariant();
        }

        private static string Opis(Podmiot p)
        {
            return p.Osoba ? ((p.Imie ?? "") + " " + (p.Nazwisko ?? "")).Trim() : p.Nazwa;
        }
    }
}
