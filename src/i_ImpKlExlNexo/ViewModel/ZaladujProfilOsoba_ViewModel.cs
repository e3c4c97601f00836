/*
 * Backs a window that lists the current user's saved person profiles from SQL Server and lets the
 * user pick or delete one. The constructor wires the Wybierz and Usun commands and fills
 * ListaProfil at once. Deleting calls UsunProfil and then reloads the list through ZasilListe.
 * Profiles are stored with an "osoba_" prefix that ZasilListe strips for display and UsunProfil
 * adds back, and names containing "klient_" are left out. Both database calls decrypt the user
 * setting and the connection string with Szyfrowanie.Deszyfrujv2 and pass the application name
 * from settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using Pomocne;
using DlaNexo_WPF.ViewModels.Commands;
using i_ImpKlExlNexo.Properties;

namespace i_ImpKlExlNexo.ViewModel
{
    /// <summary>
    /// Model
    /// </summary>
    public class ZaladujProfilOsoba_ViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The close action is stored for Wybierz_Click. Because the list loads before the
        /// constructor returns, a load error message appears during construction.
        /// </summary>
        public ZaladujProfilOsoba_ViewModel(Action close)
        {
            Close = close;

            Wybierz = new RelayCommand(Wybierz_Click);
            Usun = new RelayCommand(Usun_Click);

            ZasilListe();
        }

        /*------Pola------ */
        private List<string> _lista;
        /// <summary>
        /// Backing field of WybranyProfil, holding the display name without the "osoba_" prefix.
        /// </summary>
        private string _nazwa;

        /*------End-Pola------ */

        /*------Komendy------ */

        public ICommand Wybierz { get; set; }

        public ICommand Usun { get; set; }

        /// <summary>
        /// Kom. zamykajaca okno
        /// </summary>
        private Action Close { get; set; }

        /*------EndKomendy------ */

        /*------Setters|Gettery------ */

        /// <summary>
        /// Lista zapisanych profili
        /// </summary>
        public List<string> ListaProfil
        {
            get { return _lista; }
            set
            {
                _lista = value;
                OnPropertyChanged("ListaProfil");
            }
        }

        /// <summary>
        /// Holds the stripped name; UsunProfil adds the prefix back before sending it to the
        /// database.
        /// </summary>
        public string WybranyProfil
        {
            get { return _nazwa; }
            set
            {
                _nazwa = value;
                OnPropertyChanged("WybranyProfil");
            }
        }

        /*------EndSetters|Gettery------ */

        #region EventsMetody
        /// <summary>
        /// Wybiera konkretny profil i go otwiera
        /// </summary>
        /// <param name="obj"></param>
        private void Wybierz_Click(object obj)
        {
            try
            {
                // An empty or null selection only shows a warning. Otherwise the window closes
                // through the injected action; nothing is loaded here, and WybranyProfil keeps the
                // choice.
                if (string.IsNullOrEmpty(WybranyProfil))
                {
                    MessageBox.Show("Nie wybrano profilu", "Alert");
                }
                else
                {
                    Close();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Usuwa wybrany profil
        /// </summary>
        /// <param name="obj"></param>
        private void Usun_Click(object obj)
        {
            try
            {
                if (!string.IsNullOrEmpty(WybranyProfil))
                {
                    // Deletion runs only after a Yes answer. The list is reloaded even when
                    // UsunProfil reports failure, so the view shows the rows as they stand
                    // afterwards.
                    if (MessageBox.Show("Czy trwale usunąć profil: \"" + WybranyProfil + "\" ? ", "Usuwanie profilu", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        if (!UsunProfil())
                        {
                            MessageBox.Show("Nie udało się usunąć profilu", "Błąd");
                        }
                        ZasilListe();
                    }
                }
                else
                {
                    MessageBox.Show("Nie wybrano żadnej pozycji", "Komunikat");
                }
            }
            catch
            {
            }
        }
        #endregion

        /// <summary>
        /// Loads this user's profile names for this application. Any failure, such as a non-numeric
        /// first field in sUser or an unreachable database, is reported in a message, and
        /// ListaProfil keeps its previous value, which is null on first load.
        /// </summary>
        private void ZasilListe()
        {
            try
            {
                // sUser is decrypted and split on "|", and its first field is parsed as the
                // integer user id. A non-numeric field throws before any connection opens.
                int id = Convert.ToInt32(Szyfrowanie.Deszyfrujv2(Settings.Default.sUser).Split('|')[0]);
                using (SqlConnection con = new SqlConnection(Szyfrowanie.Deszyfrujv2(Settings.Default.sConn)))
                {
                    con.Open();
                    using (SqlCommand cmd = new SqlCommand())
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Connection = con;
                        // The procedure receives the application name and the user id; UsunProfil
                        // sends the same pair plus the prefixed profile name.
                        cmd.CommandText = "[__i-sys_Pobierz_Liste_Parametow]";

                        SqlParameter parm = new SqlParameter();
                        parm.ParameterName = "@nazwa_app";
                        parm.SqlDbType = SqlDbType.NVarChar;
                        parm.Value = Settings.Default.Nazwa;
                        cmd.Parameters.Add(parm);

                        parm = new SqlParameter();
                        parm.ParameterName = "@id_usera";
                        parm.SqlDbType = SqlDbType.Int;
                        parm.Value = id;
                        cmd.Parameters.Add(parm);

                        using (SqlDataReader sqlData = cmd.ExecuteReader())
                        {
                            // ListaProfil is reset to an empty list as soon as the reader opens.
                            // No rows, or a failure while reading, therefore leaves an empty list
                            // rather than the old one.
                            ListaProfil = new List<string>();
                            if (sqlData.HasRows)
                            {
                                List<string> lista = new List<string>();
                                while (sqlData.Read())
                                {
                                    string temp = sqlData["Nazwa"].ToString();
                                    // Replace removes every "osoba_" occurrence, not only a
                                    // leading one. "osoba_Marzec" becomes "Marzec", and a bare
                                    // "osoba_" becomes empty and is skipped, as is a database
                                    // null.
                                    temp = temp.Replace("osoba_", "");

                                    if (!string.IsNullOrEmpty(temp))
                                    {
                                        //nie zbieramy wartosci ktore nie pasuja do wczytywanej lity tzn wartosci z klienta a chcemy wczytac od osoby
                                        if (!temp.Contains("klient_"))
                                        {
                                            // A name like "klient_Marzec" keeps its prefix after
                                            // the replace and is dropped; a name with neither
                                            // prefix is listed unchanged.
                                            lista.Add(temp);
                                        }
                                    }
                                }

                                // The filtered list is assigned once, raising a second
                                // PropertyChanged after the empty-list reset.
                                ListaProfil = lista;
                            }
                            sqlData.Close();
                        }
                    }
                    con.Close();
                }
            }
            catch
            {
                MessageBox.Show("Nie udało się pobrać listy profili", "Błąd");
            }
        }

        /// <summary>
        /// Usuwa wyabrany przez siebie profil glony ktory to wczytuje dane do okna
        /// </summary>
        /// <returns></returns>
        private bool UsunProfil()
        {
            bool wynik = false;

            try
            {
                // The user id is parsed the same way as in ZasilListe; a parse failure makes the
                // method return false.
                int id = Convert.ToInt32(Szyfrowanie.Deszyfrujv2(Settings.Default.sUser).Split('|')[0]);
                using (SqlConnection con = new SqlConnection(Szyfrowanie.Deszyfrujv2(Settings.Default.sConn)))
                {
                    con.Open();
                    using (SqlCommand cmd = new SqlCommand())
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Connection = con;
                        cmd.CommandText = "[__i-sys_Usun_Parametr]";

                        SqlParameter parm = new SqlParameter();
                        parm.ParameterName = "@nazwa_app";
                        parm.SqlDbType = SqlDbType.NVarChar;
                        parm.Value = Settings.Default.Nazwa;
                        cmd.Parameters.Add(parm);

                        parm = new SqlParameter();
                        parm.ParameterName = "@nazwa_profilu";
                        parm.SqlDbType = SqlDbType.NVarChar;
                        // Adding "osoba_" reverses the stripping in ZasilListe, so the display
                        // name "Marzec" is deleted as "osoba_Marzec".
                        parm.Value = string.Format("{0}{1}", "osoba_", WybranyProfil);
                        cmd.Parameters.Add(parm);

                        parm = new SqlParameter();
                        parm.ParameterName = "@id_usera";
                        parm.SqlDbType = SqlDbType.Int;
                        parm.Value = id;
                        cmd.Parameters.Add(parm);

                        cmd.ExecuteNonQuery();
                        // Success means only that the procedure ran without an exception; the
                        // number of affected rows is not checked.
                        wynik = true;
                    }

                    con.Close();
                }
            }
            catch
            {
            }

            // Any failure, from parsing the id to running the command, returns false.
            return wynik;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
