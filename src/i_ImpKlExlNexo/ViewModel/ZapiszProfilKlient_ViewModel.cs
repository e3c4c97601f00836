/*
 * Backs a dialog that saves the settings passed in as a named profile in SQL Server. The
 * constructor loads the user's existing names into ListaProfil through ZasilListe. The Zapisz
 * command then serializes Mapping, PropertyMappingKlient.Parametry and
 * PageSelectPropertyKlient_ViewModel.SlownikPW to JSON. An unlisted name is saved directly, and a
 * listed one is overwritten after a Yes/No prompt. Rows are keyed by application name, user id and
 * sTyp plus an underscore plus the profile name.
 */
using DlaNexo_WPF.ViewModels.Commands;
using Newtonsoft.Json;
using Pomocne;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Transactions;
using System.Windows;
using System.Windows.Input;

namespace i_ImpKlExlNexo.ViewModel
{
    public class ZapiszProfilKlient_ViewModel : INotifyPropertyChanged
    {
        #region :: Properities ::
        /// <summary>
        /// Bound to Zapisz_Click through RelayCommand in the constructor; the command parameter is
        /// not used.
        /// </summary>
        public ICommand Zapisz { get; set; }
        /// <summary>
        /// Supplied by the caller and run only after a successful save or a confirmed overwrite, so
        /// every failure leaves the dialog open.
        /// </summary>
        private Action Zamknij { get; set; }
        private Models.PropertyClassKlient Mapping { get; set; }
        private string _nazwa { get; set; }
        /// <summary>
        /// The bare profile name; ZapiszProfilDB and UsunProfilDB add the sTyp prefix to it.
        /// </summary>
        public string NazwaProfila
        {
            get { return _nazwa; }
            set
            {
                _nazwa = value;
                OnPropertyChanged("NazwaProfila");
            }
        }

        private List<string> _lista { get; set; }
        /// <summary>
        /// Names already saved for this user and application, with the sTyp prefix stripped. It
        /// stays null if ZasilListe fails before its reader opens, and is an empty list when the
        /// query returns no rows.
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

        private string _wybrany { get; set; }

        /// <summary>
        /// Choosing a listed profile copies its name into NazwaProfila, so the next save takes the
        /// overwrite path; a null or empty selection leaves the typed name as it is.
        /// </summary>
        public string WybranyProfil
        {
            get { return _wybrany; }
            set
            {
                _wybrany = value;
                if (!string.IsNullOrEmpty(value)) NazwaProfila = value;
                OnPropertyChanged("WybranyProfil");
            }
        }

        /// <summary>
        /// Prefix joined to every stored name with an underscore: with sTyp "abc" and name "P1" the
        /// row is named "abc_P1".
        /// </summary>
        private string sTyp { get; set; }
        #endregion
        #region :: Constructor ::
        /// <summary>
        /// ZasilListe queries the database synchronously while the view model is constructed, so
        /// the list is filled before any binding reads it.
        /// </summary>
        public ZapiszProfilKlient_ViewModel(Models.PropertyClassKlient PC, Action Close, string typ)
        {
            Zapisz = new RelayCommand(Zapisz_Click);
            Mapping = PC;
            Zamknij = Close;
            sTyp = typ;
            ZasilListe();
        }
        #endregion
        #region :: Logic ::

        /// <summary>
        /// Builds the JSON first, then chooses between a new save and an overwrite from
        /// ListaProfil; any exception thrown along the way is swallowed and the dialog stays open
        /// with no message.
        /// </summary>
        private void Zapisz_Click(object obj)
        {
            try
            {
                Models.ProfilClassKlient zapis = new Models.ProfilClassKlient();
                zapis.UstawieniaMapowania = Mapping;

                // Parametry and SlownikPW are static members of other classes, read at click time,
                // so they must already be filled when the user saves.
                zapis.Parametry = Views.PropertyMappingKlient.Parametry;

                zapis.SlownikPW = ViewModel.PageSelectPropertyKlient_ViewModel.SlownikPW;

                string json = JsonConvert.SerializeObject(zapis);

                // Without the list neither an empty nor an existing name can be told apart, so
                // nothing is saved.
                if (ListaProfil == null)
                {
                    MessageBox.Show("Nie udało się pobrać listy profili", "Błąd");
                    return;
                }
                // A new save happens when a non-empty name matches no listed name exactly. The
                // match is case-sensitive.
                if (!string.IsNullOrEmpty(NazwaProfila) && string.IsNullOrEmpty(ListaProfil.Where(x => x == NazwaProfila).FirstOrDefault()))
                {
                    // On failure the dialog stays open so the user can retry or change the name.
                    if (!ZapiszProfilDB(nazwa_profil: NazwaProfila, json_profilu: json))
                    {
                        MessageBox.Show("Nie udało się zapisać profilu", "Błąd");
                        return;
                    }
                    else
                    {
                        Zamknij();
                    }
                }
                else
                {
                    // This branch is reached either for an empty name or for one that is already
                    // listed; only the second falls through to the prompt.
                    if (string.IsNullOrEmpty(NazwaProfila))
                    {
                        MessageBox.Show("Nazwa profilu nie może być pusta", "Błąd");
                        return;
                    }

                    // Answering No does nothing, leaving the dialog open with the name unchanged.
                    if (MessageBox.Show("Profil o podanej nazwie już istnieje !\n\nCzy nadpisać wybrany profil ? ", "Komunikat", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        // The delete runs first, and the save runs only if the delete did not
                        // throw. Both run in one transaction, so a failed save also undoes the
                        // delete and the old profile stays. The deleted row is the one the save
                        // below writes: sTyp, an underscore, then NazwaProfila.
                        bool nadpisano;
                        using (TransactionScope transakcja = new TransactionScope())
                        {
                            nadpisano = UsunProfilDB() && ZapiszProfilDB(nazwa_profil: NazwaProfila, json_profilu: json);
                            // Complete is called only when both calls returned true; the commit or
                            // rollback itself happens when the using block disposes the scope.
                            if (nadpisano) transakcja.Complete();
                        }
                        if (nadpisano)
                        {
                            MessageBox.Show("Nadpisanie profilu zakończone sukcesem !", "Komunikat");
                            Zamknij();
                        }
                        else
                        {
                            MessageBox.Show("Bład przy nadpisaniu profila.", "Bład", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        }
                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Writes one profile row through __i-sys_Zapisz_Parametr with the user id, application
        /// name, prefixed name and JSON. It returns true only if ExecuteNonQuery finished without
        /// throwing; a failed decrypt, parse, connection or procedure call gives false.
        /// </summary>
        private bool ZapiszProfilDB(string nazwa_profil, string json_profilu)
        {
            bool zap = false;
            try
            {
                // The user id is the text before the first '|' in the decrypted sUser setting; a
                // non-numeric part makes Convert.ToInt32 throw, which ends in false.
                int user_id = Convert.ToInt32(Szyfrowanie.Deszyfrujv2(i_ImpKlExlNexo.Properties.Settings.Default.sUser).Split('|')[0]);
                using (SqlConnection conn = new SqlConnection())
                {
                    conn.ConnectionString = Szyfrowanie.Deszyfrujv2(i_ImpKlExlNexo.Properties.Settings.Default.sConn);
                    conn.Open();
                    using (SqlCommand cmd = new SqlCommand())
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Connection = conn;
                        cmd.CommandText = "[__i-sys_Zapisz_Parametr]";

                        SqlParameter param = new SqlParameter();
                        param.ParameterName = "@id_usera";
                        param.SqlDbType = SqlDbType.Int;
                        param.Value = user_id;
                        cmd.Parameters.Add(param);

                        param = new SqlParameter();
                        param.ParameterName = "@nazwa_app";
                        param.SqlDbType = SqlDbType.NVarChar;
                        param.Value = i_ImpKlExlNexo.Properties.Settings.Default.Nazwa;
                        cmd.Parameters.Add(param);

                        param = new SqlParameter();

                        string nazwa_profilu = string.Format("{0}_{1}", sTyp, nazwa_profil);

                        param.ParameterName = "@nazwa_profilu";
                        param.SqlDbType = SqlDbType.NVarChar;
                        param.Value = nazwa_profilu;
                        cmd.Parameters.Add(param);

                        param = new SqlParameter();
                        param.ParameterName = "@wartosc";
                        param.SqlDbType = SqlDbType.NVarChar;
                        param.Value = json_profilu;
                        cmd.Parameters.Add(param);

                        // The rows-affected count is not checked; reaching the next line is what
                        // counts as success.
                        cmd.ExecuteNonQuery();
                        zap = true;
                    }
                    conn.Close();
                }
            }
            catch
            {

            }
            return zap;
        }
        /// <summary>
        /// Removes the current user's row named sTyp + "_" + NazwaProfila. It returns true whenever
        /// no exception was thrown, whether or not a row was affected.
        /// </summary>
        private bool UsunProfilDB()
        {
            bool zap = false;
            try
            {
                int user_id = Convert.ToInt32(Szyfrowanie.Deszyfrujv2(i_ImpKlExlNexo.Properties.Settings.Default.sUser).Split('|')[0]);
                using (SqlConnection conn = new SqlConnection())
                {
                    conn.ConnectionString = Szyfrowanie.Deszyfrujv2(i_ImpKlExlNexo.Properties.Settings.Default.sConn);
                    conn.Open();
                    using (SqlCommand cmd = new SqlCommand())
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Connection = conn;
                        cmd.CommandText = "[__i-sys_Usun_Parametr]";

                        SqlParameter param = new SqlParameter();
                        param.ParameterName = "@nazwa_app";
                        param.SqlDbType = SqlDbType.NVarChar;
                        param.Value = i_ImpKlExlNexo.Properties.Settings.Default.Nazwa;
                        cmd.Parameters.Add(param);

                        param = new SqlParameter();
                        param.ParameterName = "@nazwa_profilu";
                        param.SqlDbType = SqlDbType.NVarChar;
                        // Takes the name from NazwaProfila at call time rather than from a
                        // parameter, so the property must not change between this delete and the
                        // save that follows it.
                        param.Value = string.Format("{0}_{1}", sTyp, NazwaProfila);
                        cmd.Parameters.Add(param);

                        param = new SqlParameter();
                        param.ParameterName = "@id_usera";
                        param.SqlDbType = SqlDbType.Int;
                        param.Value = user_id;
                        cmd.Parameters.Add(param);

                        cmd.ExecuteNonQuery();
                        zap = true;
                    }
                    conn.Close();
                }
            }
            catch
            {

            }
            return zap;
        }
        /// <summary>
        /// Loads this user's profile names for the application through
        /// __i-sys_Pobierz_Liste_Parametow, reading the Nazwa column. With sTyp "abc", rows
        /// "abc_P1", "osoba_P2" and an empty name give ["P1"]: the second keeps its prefix and is
        /// dropped by the "osoba_" filter.
        /// </summary>
        private void ZasilListe()
        {
            try
            {
                int user_id = Convert.ToInt32(Szyfrowanie.Deszyfrujv2(i_ImpKlExlNexo.Properties.Settings.Default.sUser).Split('|')[0]);
                using (SqlConnection conn = new SqlConnection())
                {
                    conn.ConnectionString = Szyfrowanie.Deszyfrujv2(i_ImpKlExlNexo.Properties.Settings.Default.sConn);
                    conn.Open();
                    using (SqlCommand cmd = new SqlCommand())
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Connection = conn;
                        cmd.CommandText = "[__i-sys_Pobierz_Liste_Parametow]";

                        SqlParameter param = new SqlParameter();
                        param.ParameterName = "@nazwa_app";
                        param.SqlDbType = SqlDbType.NVarChar;
                        param.Value = i_ImpKlExlNexo.Properties.Settings.Default.Nazwa;
                        cmd.Parameters.Add(param);

                        param = new SqlParameter();
                        param.ParameterName = "@id_usera";
                        param.SqlDbType = SqlDbType.Int;
                        param.Value = user_id;
                        cmd.Parameters.Add(param);

                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            // Set to an empty list before reading, so a successful query with no
                            // rows yields an empty list instead of null.
                            ListaProfil = new List<string>();
                            if (dr.HasRows)
                            {
                                List<string> lista = new List<string>();
                                while (dr.Read())
                                {
                                    string name = dr["Nazwa"].ToString();
                                    // Replace removes every occurrence of the prefix, not only a
                                    // leading one: "abc_x_abc_y" becomes "x_y".
                                    name = name.Replace($"{sTyp}_", "");
                                    // Empty names and any name containing "osoba_" anywhere are
                                    // left out.
                                    if (!string.IsNullOrEmpty(name) && !name.Contains("osoba_"))
                                    {
                                        lista.Add(name);
                                    }
                                }
                                // Assigned once after the loop so the view gets a single change
                                // notification; if Read throws midway the empty list set above
                                // remains.
                                ListaProfil = lista;
                            }
                            dr.Close();
                        }
                    }
                    conn.Close();
                }
            }
            catch
            {

            }
        }
        #endregion

        #region :: NotyfyProperity ::
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Setters pass their property names explicitly; the null-conditional invoke skips raising
        /// when nothing is subscribed.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

    }
}
