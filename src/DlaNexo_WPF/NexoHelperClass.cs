using InsERT.Moria.Sfera;

namespace NexoHelperClass.Core
{
    /// <summary>
    /// Holds the one nexo session (Sfera) that the program talks to. UruchomSfere opens it and
    /// signs the operator in; CzySferaUruchomiona tells whether nexo may be used now.
    /// </summary>
    public static class NexoHelperClass
    {
        /// <summary>
        /// The open session with a logged-in operator, or null.
        /// </summary>
        public static Uchwyt Sfera { get; private set; }

        public static bool CzySferaUruchomiona()
        {
            Uchwyt sfera = Sfera;
            return sfera != null && sfera.Otwarty && sfera.Operator != null;
        }

        /// <summary>
        /// Closes any session opened before, opens one on the server and database (Windows login,
        /// or SQL login with uzytkownikSql / hasloSql) and signs the operator in. Returns true when
        /// the operator is logged in; on any failure Sfera stays null.
        /// </summary>
        public static bool UruchomSfere(string serwer, string baza, bool autentykacjaWindows, string uzytkownikSql, string hasloSql, string nazwaOperatora, string hasloOperatora)
        {
            if (Sfera != null)
            {
                Sfera.Zamknij();
                Sfera = null;
            }

            Uchwyt uchwyt = null;
            try
            {
                uchwyt = Uchwyt.Otworz(serwer, baza, autentykacjaWindows, uzytkownikSql, hasloSql);
                if (uchwyt.ZalogujOperatora(nazwaOperatora, hasloOperatora))
                {
                    Sfera = uchwyt;
                    return true;
                }
            }
            catch
            {
            }

            if (uchwyt != null)
            {
                uchwyt.Zamknij();
            }
            return false;
        }
    }
}
