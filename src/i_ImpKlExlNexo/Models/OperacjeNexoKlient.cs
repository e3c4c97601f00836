using System.Data;

namespace i_ImpKlExlNexo.Models
{
    /// <summary>
    /// Writes the rows of the Klienci sheet into nexo as company records, through
    /// NexoHelperClass.Sfera. The row's columns are PropertyClassKlient's property names.
    /// </summary>
    public static class OperacjeNexoKlient
    {
        public static int iIleWczytano;
        public static int iIlePominieto;

        /// <summary>
        /// The sheet line named in the next log; FinishAction sets it to 1 and every call advances it.
        /// </summary>
        public static int linia;

        /// <summary>
        /// Creates or updates the company found by WyszukiwaniePo; with pomijaj an existing one is
        /// only counted as skipped. A row nexo refuses throws and counts nothing.
        /// </summary>
        public static void ZapiszKartoteke(DataRow row, bool pomijaj, out string log)
        {
            log = OperacjeNexoWspolne.ZapiszKartoteke(row, pomijaj, false, linia++, ref iIleWczytano, ref iIlePominieto);
        }
    }
}
