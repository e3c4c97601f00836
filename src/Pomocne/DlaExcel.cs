/*
 * Reads an Excel workbook through the OLE DB ACE provider and matches its column headers to a list
 * of expected column names. State lives in static fields, so every instance shares the file name,
 * the expected names and the mapping table. The usual order is to set PlikExcel and
 * KolumnyWzorcowe, then call ZbudujTabeleMapingu to pair each sheet header with an expected name.
 * Next, optionally edit TabelaMapingu, then call CzytajExcel, which turns the mapping into an
 * aliased SELECT list and loads the first worksheet. Each read opens its own connection and takes
 * the sheet name from GetSheetNames.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using System.Text;


namespace Pomocne
{
    public class DlaExcel
    {
        /// <summary>
        /// Static, so setting PlikExcel through one instance changes the file for every other
        /// instance too.
        /// </summary>
        static string sFileName;
        static List<string> aKolumnyWzorcowe;
        static DataTable dtTabelaMapingu;

        #region Wlasciwosci

        public string PlikExcel
        {
            get { return sFileName; }
            set { sFileName = value; }
        }

        /// <summary>
        /// Write-only and static; ZbudujTabeleMapingu searches this list for each sheet header.
        /// </summary>
        public List<string> KolumnyWzorcowe { set { aKolumnyWzorcowe = value; } }

        /// <summary>
        /// Callers may replace or edit this table between ZbudujTabeleMapingu and CzytajExcel;
        /// BudujMapingSQL reads whatever it holds at that moment.
        /// </summary>
        public DataTable TabelaMapingu { get { return dtTabelaMapingu; } set { dtTabelaMapingu = value; } }
        #endregion

        /// <summary>
        /// Budowanie tabeli mapowania kolumn.
        /// </summary>
        /// <param name="bWielkoscLiter"></param>
        public void ZbudujTabeleMapingu(bool bWielkoscLiter = false)
        {
            // With no file name nothing happens, and the previous mapping table, if any, stays in
            // place.
            if (!string.IsNullOrEmpty(sFileName))
            {
                // Each call builds a fresh table, so earlier edits to the mapping are discarded.
                dtTabelaMapingu = new DataTable("TabelaMapowania");
                DataColumn dc = new DataColumn();
                dc.DataType = System.Type.GetType("System.String");
                dc.ColumnName = "Source";
                dtTabelaMapingu.Columns.Add(dc);
                dc = new DataColumn();
                dc.DataType = System.Type.GetType("System.String");
                dc.ColumnName = "Destination";
                dtTabelaMapingu.Columns.Add(dc);

                // Loads the whole first worksheet, but only its column names are used here.
                DataTable dt = CzytajKolumnyExcel(GetConnectionString(sFileName)).Tables[0];

                foreach (DataColumn c in dt.Columns)
                {
                    // Source stores the trimmed header, and that trimmed text is what
                    // BudujMapingSQL later puts in brackets.
                    string sKolumna = c.ColumnName.Trim();

                    DataRow drRow = dtTabelaMapingu.NewRow();
                    drRow["Source"] = sKolumna;

                    // bWielkoscLiter true compares the letter case too; false ignores it, so header
                    // " Nazwisko " matches "nazwisko" and "Nazwisko". The list must be set before
                    // this call.
                    string sSzukana = aKolumnyWzorcowe.FirstOrDefault(w => string.Equals(w, sKolumna, bWielkoscLiter ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase));
                    // A header with no match gets an empty Destination, which BudujMapingSQL
                    // treats as not mapped.
                    if (sSzukana != null)
                    {
                        drRow["Destination"] = sSzukana;
                    }
                    else 
                    {
                        drRow["Destination"] = "";
                    }
                   
                    dtTabelaMapingu.Rows.Add(drRow);
                }
            }
        }

        /// <summary>
        /// Importowanie danych do kontrolek 
        /// </summary>
        /// <param name="sKolumny"></param>
        /// <returns></returns>
        public DataSet CzytajExcel(string sKolumny = "")
        {
            // With no explicit column list, the select list comes from the mapping table, so
            // ZbudujTabeleMapingu must have run or TabelaMapingu must have been set.
            if (sKolumny.Length == 0) { sKolumny = BudujMapingSQL(); }

            DataSet ds = new DataSet();
            string conStr = GetConnectionString(sFileName);
            using (OleDbConnection con = new OleDbConnection(conStr))
            {
                con.Open();
                using (OleDbCommand cmd = new OleDbCommand())
                {
                    cmd.Connection = con;

                    DataTable dt = new DataTable();
                    // Only the sheet GetSheetNames lists first is read: the first worksheet by the
                    // provider's order, which is by name and need not be the first tab. A workbook
                    // with no sheets fails at sheets[0].
                    string[] sheets = GetSheetNames(conStr);
                    // Example: with sKolumny "[Imie] AS [Imię]" and sheet "Arkusz1$", the command
                    // is "SELECT [Imie] AS [Imię]  FROM [Arkusz1$]", so the result columns carry
                    // the expected names.
                    cmd.CommandText = "SELECT " + sKolumny + "  FROM [" + sheets[0] + "]";
                    // The table is named after the sheet it came from.
                    dt.TableName = sheets[0];
                    OleDbDataAdapter oda = new OleDbDataAdapter(cmd);
                    oda.Fill(dt);
                    ds.Tables.Add(dt);
                }
                // The returned DataSet always holds exactly one table.
                return ds;
            }
        }

        /// <summary>
        /// Nazwy arkuszy obecnych w pliku excel
        /// </summary>
        /// <param name="cs"></param>
        /// <returns></returns>
        private string[] GetSheetNames(string cs)
        {
            // Stays null when the connection string is empty, and callers indexing sheets[0] then
            // throw.
            string[] excelSheets = null;
            try
            {
                if (cs.Length > 0)
                {
                    using (OleDbConnection connection = new OleDbConnection(cs))
                    {
                        connection.Open();
                        // Each schema row describes one worksheet or named range, and TABLE_NAME
                        // holds the name used in FROM.
                        DataTable dt = connection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
                        
                        excelSheets = new string[dt.Rows.Count];
                        int i = 0;
                        foreach (DataRow row in dt.Rows)
                        {
                            excelSheets[i] = row["TABLE_NAME"].ToString().Trim();
                            i++;
                        }
                        // Worksheets ("Arkusz1$", "'Dane 1$'") come before named ranges, so
                        // callers reading sheets[0] get a worksheet.
                        excelSheets = excelSheets.OrderBy(n => n.EndsWith("$") || n.EndsWith("$'") ? 0 : 1).ToArray();
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is carried over, so callers see a plain Exception without the
                // original type or stack trace.
                throw new Exception(ex.Message);
            }
            return excelSheets;
        }
        
        
        /// <summary>
        /// Parametry połączenia
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public string GetConnectionString(string filename)
        {
            // Each entry becomes "Key=Value;" in the result, giving provider, extended properties
            // and data source in one string.
            Dictionary<string, string> props = new Dictionary<string, string>();
            StringBuilder sb = new StringBuilder();

            // A null or empty file name gives an empty string, which makes GetSheetNames return
            // null.
            if (!string.IsNullOrEmpty(filename))
            {
                props["Provider"] = "Microsoft.ACE.OLEDB.16.0";
                props["Extended Properties"] = "Excel 8.0";
                props["Data Source"] = filename;

                foreach (KeyValuePair<string, string> prop in props)
                {
                    sb.Append(prop.Key);
                    sb.Append('=');
                    sb.Append(prop.Value);
                    sb.Append(';');
                }
            }
            return sb.ToString();
        }
        
        /// <summary>
        /// lista z kolumny tekstowej do pola tekstowego
        /// </summary>
        /// <param name="lista"></param>
        /// <returns></returns>
        public List<string> getList(System.Collections.Specialized.StringCollection lista)
        {
            // Copies each string of the collection in order into a new list, and a null collection
            // throws at lista.Count.
            List<string> listaMapingu = new List<string>();

            for (int i = 0; i < lista.Count; i++)
            {
                listaMapingu.Add(lista[i]);
            }

            return listaMapingu;
        }

        /// <summary>
        /// Budujemy mapę query SQL
        /// </summary>
        /// <returns></returns>
        private string BudujMapingSQL()  
        {
            StringBuilder sbMapingSql = new StringBuilder();

            // Throws if no mapping table has been built or set.
            for (int i = 0; i < dtTabelaMapingu.Rows.Count; i++)
            {
                // An empty Destination and the value "(brak)" both mark a header that is left out
                // of the query.
                if (dtTabelaMapingu.Rows[i]["Destination"].ToString() != "" && dtTabelaMapingu.Rows[i]["Destination"].ToString() != "(brak)")
                {
                    // Example: Source "Imie" with Destination "Imię" adds "[Imie] AS [Imię], ";
                    // the Excel column is read under its expected name.
                    sbMapingSql.Append(string.Format("[{0}] AS [{1}], ", dtTabelaMapingu.Rows[i]["Source"], dtTabelaMapingu.Rows[i]["Destination"]));
                }
            }
            try
            {
                // Drops the trailing ", ". With no mapped rows the length is 0, Remove throws, the
                // catch swallows it, and an empty string is returned.
                sbMapingSql.Remove(sbMapingSql.Length - 2, 2);
            }
            catch { }

            return sbMapingSql.ToString();
        }
        
        /// <summary>
        /// Czytanie kolumn w pliku excel
        /// </summary>
        /// <param name="connectionString"></param>
        /// <returns></returns>
        public DataSet CzytajKolumnyExcel(string connectionString)
        {
            // Unlike CzytajExcel, this takes a ready connection string and reads every column of
            // the first sheet.
            DataSet ds = new DataSet();

            string[] sheets = GetSheetNames(connectionString);

            using (OleDbConnection con = new OleDbConnection(connectionString))
            {
                //Czytanie
                con.Open();
                OleDbCommand cmd = new OleDbCommand { Connection = con };
                DataTable dt = new DataTable();

                cmd.CommandText = "SELECT * FROM [" + sheets[0] + "]";
                dt.TableName = sheets[0];
    
                OleDbDataAdapter oda = new OleDbDataAdapter(cmd);
                oda.Fill(dt);
                ds.Tables.Add(dt);

                con.Close();

                return ds;
            }
        }
        
        /// <summary>
        /// Dane do porównania kolumn i wyświetlenia w informacji
        /// </summary>
        /// <param name="connectionString"></param>
        /// <param name="query"></param>
        /// <returns></returns>
        public DataTable CzytajDane(string connectionString, string query)
        {
            // The query must be the part before FROM. Example: "SELECT [NIP]" becomes "SELECT
            // [NIP] FROM [Arkusz1$]" for the first sheet.
            DataTable dt = new DataTable();

            string[] sheets = GetSheetNames(connectionString);

            using (OleDbConnection con = new OleDbConnection(connectionString))
            {
                //Czytanie
                con.Open();
                OleDbCommand cmd = new OleDbCommand();
                cmd.Connection = con;
                cmd.CommandText = query + " FROM [" + sheets[0] + "]";
                dt.TableName = sheets[0];

                OleDbDataAdapter oda = new OleDbDataAdapter(cmd);
                oda.Fill(dt);

                con.Close();
            }

            return dt;
        }
    }
}
