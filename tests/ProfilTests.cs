/*
 * Tests the client import profile and the mapping helper. A ProfilClassKlient with nested mapping
 * objects, parameters and a custom field dictionary must come back whole from a Json.NET round
 * trip, and BinClass must list only the mapping values that are not empty.
 */
using System.Collections.Generic;
using i_ImpKlExlNexo.Models;
using Newtonsoft.Json;
using Xunit;

namespace i_ImpKlExlNexo.Tests
{
    public class ProfilTests
    {
        [Fact]
        public void Profil_wraca_caly_z_zapisu_JSON()
        {
            ProfilClassKlient zapis = new ProfilClassKlient
            {
                UstawieniaMapowania = new PropertyClassKlient
                {
                    Nazwa = "Firma",
                    NIP = "Numer NIP",
                    Adres = new AdresKlient { Miasto = "Miejscowość" },
                    AdresyDodatkowe = new AdresyDodatkoweKlient { UlicaDodatkowa = "Ulica 2" },
                    Kontakty = new KontaktyKlient { NumerLubAdres = "E-mail" }
                },
                Parametry = new ParametryClassKlient { SciezkaDoPliku = @"C:\dane\klienci.xlsx" },
                SlownikPW = new Dictionary<string, PWObjectKlient> { { "Dane_dodatkowe", new PWObjectKlient { Wartosc = "Uwagi 2" } } }
            };

            // Serialises and reads back with default Json.NET settings; the asserts check each
            // nesting level, down to the dictionary entry keyed Dane_dodatkowe.
            ProfilClassKlient odczyt = JsonConvert.DeserializeObject<ProfilClassKlient>(JsonConvert.SerializeObject(zapis));

            Assert.Equal("Firma", odczyt.UstawieniaMapowania.Nazwa);
            Assert.Equal("Numer NIP", odczyt.UstawieniaMapowania.NIP);
            Assert.Equal("Miejscowość", odczyt.UstawieniaMapowania.Adres.Miasto);
            Assert.Equal("Ulica 2", odczyt.UstawieniaMapowania.AdresyDodatkowe.UlicaDodatkowa);
            Assert.Equal("E-mail", odczyt.UstawieniaMapowania.Kontakty.NumerLubAdres);
            Assert.Equal(@"C:\dane\klienci.xlsx", odczyt.Parametry.SciezkaDoPliku);
            Assert.Equal("Uwagi 2", odczyt.SlownikPW["Dane_dodatkowe"].Wartosc);
        }

        [Fact]
        public void DajWartosciObiektuJakoListaString_pomija_puste_wartosci()
        {
            PropertyClassOsoba mapowanie = new PropertyClassOsoba { Imie = "Imię", Nazwisko = "", PESEL = "PESEL" };

            // Nazwisko is an empty string and every other property is left unset, so only two
            // values come back, in the order Imie then PESEL.
            List<string> wartosci = new BinClass().DajWartosciObiektuJakoListaString(mapowanie);

            Assert.Equal(new[] { "Imię", "PESEL" }, wartosci);
        }
    }
}
