/*
 * Tests small helpers: the v2 string encryption round trip, the Excel OLE DB connection string,
 * XHTML entity escaping and the list of themes.
 */
using Pomocne;
using PomocneRad;
using Xunit;

namespace i_ImpKlExlNexo.Tests
{
    public class PomocneTests
    {
        [Fact]
        public void Szyfrowanie_oddaje_to_co_zabezpieczylo_i_nie_zapisuje_jawnie()
        {
            string jawny = "Integrated Security=SSPI;Initial Catalog=Firma;Data Source=serwer";
            string zabezpieczony = Szyfrowanie.Szyfrujv2(jawny);

            Assert.NotEqual(jawny, zabezpieczony);
            // The catalog name in the plain text must not show in the protected form.
            Assert.DoesNotContain("Firma", zabezpieczony);
            Assert.Equal(jawny, Szyfrowanie.Deszyfrujv2(zabezpieczony));
        }

        [Fact]
        public void GetConnectionString_pusty_dla_pustej_nazwy_i_ACE_z_plikiem_dla_sciezki()
        {
            DlaExcel excel = new DlaExcel();

            Assert.Equal("", excel.GetConnectionString(""));
            // An empty file name gives an empty string; a path gives the ACE 16.0 provider with
            // Excel 8.0 extended properties and the path as Data Source.
            Assert.Equal("Provider=Microsoft.ACE.OLEDB.16.0;Extended Properties=Excel 8.0;Data Source=/dane/klienci.xls;", excel.GetConnectionString("/dane/klienci.xls"));
        }

        [Fact]
        public void ConvertXHTMLEntities_nie_koduje_istniejacego_amp_drugi_raz()
        {
            // The existing &amp; is kept as it is, while the bare & and the angle brackets are
            // escaped.
            Assert.Equal("a &amp; b &amp; c &lt;d&gt;", PomocneHTML.ConvertXHTMLEntities("a &amp; b & c <d>"));
        }

        [Fact]
        public void ListaTheme_ma_ID_rowne_indeksowi()
        {
            var lista = ThemeClass.ListaTheme;

            Assert.Equal(15, lista.Count);
            // Position i must hold ID i, for each of the 15 entries, and every entry must carry a
            // theme object.
            for (int i = 0; i < lista.Count; i++)
            {
                Assert.Equal(i, lista[i].ID);
                Assert.NotNull(lista[i].Theme);
            }
        }
    }
}
