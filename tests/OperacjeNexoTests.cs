/*
 * Tests how OperacjeNexoOsoba and OperacjeNexoKlient write one DataRow into nexo as a person or a
 * company record, reading the result back through IPodmioty. ZapiszKartoteke takes the row and a
 * flag, and gives out a log; when the flag is true, a record that is already found is skipped.
 * Here a record counts as found when the WyszukiwaniePo value matches the Symbol of an existing
 * record. The counts and the line number are static fields shared by every test.
 */
using System;
using System.Data;
using System.Linq;
using i_ImpKlExlNexo.Models;
using InsERT.Moria.Klienci;
using InsERT.Moria.ModelDanych;
using InsERT.Moria.PolaWlasne2;
using Xunit;
using Nexo = NexoHelperClass.Core.NexoHelperClass;

namespace i_ImpKlExlNexo.Tests
{
    /// <summary>
    /// Each test opens a fresh, empty database and zeroes the static counters, as FinishAction does.
    /// </summary>
    [Collection("Sfera nexo")]
    public class OperacjeNexoTests
    {
        private readonly IPodmioty podmioty;

        public OperacjeNexoTests()
        {
            // A GUID in N format is 32 hex digits with no hyphens, which gives every test its own
            // empty database; asserting the login stops the test at once if the sphere fails to
            // start.
            Assert.True(Nexo.UruchomSfere("serwer", "Baza_" + Guid.NewGuid().ToString("N"), true, "", "", "Tester", ""));
            podmioty = Nexo.Sfera.PodajObiektTypu<IPodmioty>();
            OperacjeNexoKlient.iIleWczytano = OperacjeNexoKlient.iIlePominieto = 0;
            OperacjeNexoOsoba.iIleWczytano = OperacjeNexoOsoba.iIlePominieto = 0;
            // Each saved row moves linia on by one: it starts at 1, one call logs Linia 1 and
            // leaves it at 2.
            OperacjeNexoKlient.linia = OperacjeNexoOsoba.linia = 1;
        }

        /// <summary>
        /// A table shaped as the mapping query gives it: one string column per mapped property.
        /// </summary>
        private static DataRow Wiersz(string[] kolumny, params object[] wartosci)
        {
            // Every column is typed string, so a missing value is passed as DBNull.Value; the
            // values fill the columns in order.
            DataTable dt = new DataTable();
            foreach (string k in kolumny)
                dt.Columns.Add(k, typeof(string));
            return dt.Rows.Add(wartosci);
        }

        /// <summary>
        /// Saves a company first, so that a row whose WyszukiwaniePo equals its symbol finds an
        /// existing record.
        /// </summary>
        private Podmiot Firma(string symbol, string nazwa, string uwagi)
        {
            Podmiot p = podmioty.UtworzFirme();
            p.Symbol = symbol;
            p.Nazwa = nazwa;
            p.Uwagi = uwagi;
            podmioty.Zapisz(p);
            return p;
        }

        [Fact]
        public void Nowa_osoba_trafia_do_nexo_z_polami_z_wiersza()
        {
            // WyszukiwaniePo is DBNull, so no record is looked up and a new one is made. Cecha2
            // and PoleWlasne8 are numbered from 1 in the column names but land at indexes 1 and 7.
            DataRow row = Wiersz(new[] { "WyszukiwaniePo", "Imie", "Nazwisko", "PESEL", "Klient", "Miasto", "NumerLubAdres", "Cecha2", "PoleWlasne8" },
                DBNull.Value, "Jan", "Kowalski", "80010112345", "tak", "Kraków", "jan@example.pl", "VIP", "123");
            string log;

            OperacjeNexoOsoba.ZapiszKartoteke(row, true, out log);

            Podmiot p = podmioty.Wszystkie().Single();
            Assert.True(p.Osoba);
            Assert.Equal("Jan", p.Imie);
            Assert.Equal("Kowalski", p.Nazwisko);
            Assert.Equal("80010112345", p.PESEL);
            Assert.True(p.Klient);
            Assert.Equal("Kraków", p.Adres.Miasto);
            Assert.Equal("jan@example.pl", p.Kontakt.NumerLubAdres);
            Assert.Equal("VIP", p.Cechy[1]);
            Assert.Equal("123", p.PolaWlasne[7]);
            Assert.Equal(1, OperacjeNexoOsoba.iIleWczytano);
            Assert.Contains("Linia 1", log);
            Assert.Equal(2, OperacjeNexoOsoba.linia);
        }

        [Fact]
        public void Nowa_firma_trafia_do_nexo_z_polami_z_wiersza()
        {
            // There is no WyszukiwaniePo column, so a new company is made. KodPocztowy goes to
            // Adres, NazwaDodatkowa to AdresDodatkowy.Nazwa, Numer to Rachunek.Numer and
            // ProceduraZakupuJPK2 to index 1 of ProceduryJPKZakupu.
            DataRow row = Wiersz(new[] { "Nazwa", "NazwaPelna", "NIP", "Symbol", "KodPocztowy", "NazwaDodatkowa", "Numer", "ProceduraZakupuJPK2" },
                "Alfa", "Alfa Sp. z o.o.", "1234567890", "K1", "30-001", "Magazyn", "11 2222 3333", "MPP");
            string log;

            OperacjeNexoKlient.ZapiszKartoteke(row, true, out log);

            Podmiot p = podmioty.Wszystkie().Single();
            Assert.False(p.Osoba);
            Assert.Equal("Alfa", p.Nazwa);
            Assert.Equal("Alfa Sp. z o.o.", p.NazwaPelna);
            Assert.Equal("1234567890", p.NIP);
            Assert.Equal("K1", p.Symbol);
            Assert.Equal("30-001", p.Adres.KodPocztowy);
            Assert.Equal("Magazyn", p.AdresDodatkowy.Nazwa);
            Assert.Equal("11 2222 3333", p.Rachunek.Numer);
            Assert.Equal("MPP", p.ProceduryJPKZakupu[1]);
            Assert.Equal(1, OperacjeNexoKlient.iIleWczytano);
        }

        [Fact]
        public void Istniejaca_kartoteka_pominieta_gdy_pomijaj()
        {
            Firma("K1", "Stara", null);
            DataRow row = Wiersz(new[] { "WyszukiwaniePo", "Nazwa" }, "K1", "Nowa");
            string log;

            // With the skip flag true, the match on K1 is counted as skipped and the stored name
            // stays Stara.
            OperacjeNexoKlient.ZapiszKartoteke(row, true, out log);

            Assert.Equal("Stara", podmioty.Wszystkie().Single().Nazwa);
            Assert.Equal(1, OperacjeNexoKlient.iIlePominieto);
            Assert.Equal(0, OperacjeNexoKlient.iIleWczytano);
        }

        [Fact]
        public void Istniejaca_kartoteka_zaktualizowana_gdy_nie_pomijaj()
        {
            Firma("K1", "Stara", null);
            DataRow row = Wiersz(new[] { "WyszukiwaniePo", "Nazwa" }, "K1", "Nowa");
            string log;

            // With the flag false, the same match is overwritten in place, so there is still one
            // record and it is counted as read.
            OperacjeNexoKlient.ZapiszKartoteke(row, false, out log);

            Assert.Equal("Nowa", podmioty.Wszystkie().Single().Nazwa);
            Assert.Equal(1, OperacjeNexoKlient.iIleWczytano);
            Assert.Equal(0, OperacjeNexoKlient.iIlePominieto);
        }

        [Fact]
        public void Niezmapowana_kolumna_zostawia_pole()
        {
            Firma("K1", "Stara", "ważny klient");
            DataRow row = Wiersz(new[] { "WyszukiwaniePo", "Nazwa" }, "K1", "Nowa");
            string log;

            // The table has no Uwagi column, so the stored remark survives the update: a column
            // that is absent leaves its field as it was.
            OperacjeNexoKlient.ZapiszKartoteke(row, false, out log);

            Assert.Equal("ważny klient", podmioty.Wszystkie().Single().Uwagi);
        }

        [Fact]
        public void Zaawansowane_pole_wlasne_trafia_do_pola()
        {
            IZaawansowanePolaWlasne zpw = Nexo.Sfera.PodajObiektTypu<IZaawansowanePolaWlasne>();
            // The field is named Dane dodatkowe, and the row reaches it through the column
            // Dane_dodatkowe_Wartosc, which is that name with the space as an underscore plus
            // _Wartosc.
            zpw.DodajZaawansowanePoleWlasne<Podmiot>("Dane dodatkowe");
            DataRow row = Wiersz(new[] { "Nazwisko", "Dane_dodatkowe_Wartosc" }, "Nowak", "stały odbiorca");
            string log;

            OperacjeNexoOsoba.ZapiszKartoteke(row, true, out log);

            Assert.Equal("stały odbiorca", zpw.PodajWartosc(podmioty.Wszystkie().Single(), "Dane dodatkowe"));
        }

        [Fact]
        public void Wiersz_bez_nazwy_rzuca_i_nic_nie_liczy()
        {
            DataRow row = Wiersz(new[] { "Nazwa", "NIP" }, DBNull.Value, "1234567890");
            string log;

            // A row with no name makes ZapiszKartoteke throw with a message containing nazwy, and
            // nothing is saved or counted.
            Exception ex = Assert.ThrowsAny<Exception>(() => OperacjeNexoKlient.ZapiszKartoteke(row, true, out log));

            Assert.Contains("nazwy", ex.Message);
            Assert.Equal(0, OperacjeNexoKlient.iIleWczytano);
            Assert.Equal(0, OperacjeNexoKlient.iIlePominieto);
            Assert.Empty(podmioty.Wszystkie());
        }
    }
}
