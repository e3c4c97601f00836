namespace Pomocne
{
    using System;
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public class PomocneHTML
    {
        #region ToXHTML

        public static string ConvertXHTMLEntities(string input) 
        {
            // Existing "&amp;" is protected first so it is not encoded twice: "a &amp; b & c"
            // becomes "a &amp; b &amp; c". Any literal "amp_token" in the input also ends up as
            // "&amp;".
            var tokenized = input.Replace("&amp;", "amp_token").Replace("&", "&amp;").Replace("amp_token", "&amp;");
            return tokenized.Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").Replace("'", "&apos;");
        }

        #endregion
    }
}
