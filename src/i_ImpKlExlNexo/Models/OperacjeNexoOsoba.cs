using System.Data;

namespace i_ImpKlExlNexo.Models
{
    /// <summary>
    /// Writes the rows of the Osoby sheet into nexo as person records, through
    /// NexoHelperClass.Sfera. The row's columns are PropertyClassOsoba's property names.
    /// </summary>
    public static class OperacjeNexoOsoba
    {
        public static int iIleWczytano;
        public static int iIlePominieto;

        /// <summary>
        /// The sheet line named in the next log; FinishAction sets it to 1 and every call advances it.
        /// </summary>
        public static int linia;

        /// <summary>
        /// Creates or updates the person found by WyszukiwaniePo; with pomijaj an existing one is
        /// only counted as skipped. A row nexo refuses throws and counts nothing.
        /// </summary>
        public static void ZapiszKartoteke(DataRow row, bool pomijaj, out string log)
        {
            log = OperacjeNexoWspolne.ZapiszKartoteke(row, pomijaj, true, linia++, ref iIleWczytano, ref iIlePominieto);
        }
    }
}
