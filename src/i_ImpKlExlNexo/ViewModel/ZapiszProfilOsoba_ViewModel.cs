/*
 * Saves the settings passed in as a named profile in SQL Server for the current user. Construction
 * loads existing names into ListaProfil via ZasilListe. The Zapisz command packs Mapping,
 * PropertyMappingOsoba.Parametry and PageSelectPropertyOsoba_ViewModel.SlownikPW into JSON. An
 * unlisted name is written straight away, while a listed one is replaced, after confirmation, by a
 * delete and a save in one transaction. Every database call decrypts the stored user and
 * connection settings and identifies rows by application name, user id and sTyp, an underscore and
 * the profile name.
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
using i_ImpKlExlNexo.Models;
using i_ImpKlExlNexo.Views;

namespace i_ImpKlExlNexo.ViewModel
{
    public class ZapiszProfilOsoba_ViewModel : INotifyPropertyChanged
    {
        #region :: Properities ::
        /// <summary>
        /// Wired to Zapisz_Click by RelayCommand; the command parameter is ignored.
        /// </summary>
        public ICommand Zapisz { get; set; }
        /// <summary>
        /// The caller's close action, invoked only after a successful save or overwrite; every
        /// failure keeps the dialog open.
        /// </summary>
        private Action Zamknij { get; set; }
        private PropertyClassOsoba Mapping { get; set; }
        private string _nazwa { get; set; }
        /// <summary>
        /// The bare name as typed; ZapiszProfilDB and UsunProfilDB prepend sTyp and an underscore.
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
        /// Saved names with the sTyp prefix removed. It is null if ZasilListe fails before its
        /// reader opens, which makes Zapisz_Click refuse to save, and an empty list when the query
        /// returns no rows.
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
        /// A non-empty selection overwrites NazwaProfila, so saving right after picking a listed
        /// profile goes down the overwrite path.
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
        /// Prefix for stored names: sTyp "abc" and name "P1" give the row name "abc_P1".
        /// </summary>
        private string sTyp { get; set; }
        #endregion
        #region :: Constructor ::
        /// <summary>
        /// ZasilListe queries the database synchronously during construction, so ListaProfil is
        /// filled before any binding reads it.
        /// </summary>
        public ZapiszProfilOsoba_ViewModel(PropertyClassOsoba PC, Action Close, string typ)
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
        /// The JSON is built before any check. Exceptions anywhere in this method are caught and
        /// ignored, leaving the dialog open with no message.
        /// </summary>
        private void Zapisz_Click(object obj)
        {
            try
            {
                ProfilClassOsoba zapis = new ProfilClassOsoba();
                zapis.UstawieniaMapowania = Mapping;

                // Both values come from static members of other classes and are read at click
                // time, so those must already hold the user's settings.
                zapis.Parametry = PropertyMappingOsoba.Parametry;

                zapis.SlownikPW = PageSelectPropertyOsoba_ViewModel.SlownikPW;

                string json = JsonConvert.SerializeObject(zapis);

                // Without the list neither an empty nor an existing name can be told apart, so
                // nothing is saved.
                if (ListaProfil == null)
                {
                    MessageBox.Show("Nie udało się pobrać listy profili", "Błąd");
                    return;
                }
                // A plain save happens when a non-empty name matches no listed name exactly. The
                // comparison is case-sensitive.
                if (!string.IsNullOrEmpty(NazwaProfila) && string.IsNullOrEmpty(ListaProfil.Where(x => x == NazwaProfila).FirstOrDefault()))
                {
                    // A failed save keeps the dialog open for another attempt.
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
                    // Both an empty name and an already listed name land here; only the listed one
                    // reaches the overwrite prompt.
                    if (string.IsNullOrEmpty(NazwaProfila))
                    {
                        MessageBox.Show("Nazwa profilu nie może być pusta", "Błąd");
                        return;
                    }

                    // Choosing No changes nothing and keeps the dialog open.
                    if (MessageBox.Show("Profil o podanej nazwie już istnieje !\n\nCzy nadpisać wybrany profil ? ", "Komunikat", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        // The delete comes first, and the save runs only if the delete did not
                        // throw. Both run in one transaction, so a failed save also undoes the
                        // delete and the old profile stays. The deleted row is the one rewritten
                        // below: sTyp, an underscore, then NazwaProfila.
                        bool nadpisano;
                        using (TransactionScope transakcja = new TransactionScope())
                        {
                            nadpisano = UsunProfilDB() && ZapiszProfilDB(nazwa_profil: NazwaProfila, json_profilu: json);
                            // Complete marks the scope for commit only when both calls returned
                            // true; leaving the using block then commits or rolls back.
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
            catch { }
        }
        /// <summary>
        /// Calls __i-sys_Zapisz_Parametr with the user id, application name, prefixed name and
        /// JSON. It returns true only if ExecuteNonQuery completed; any failure, from decrypting
        /// settings to the procedure itself, yields false.
        /// </summary>
        private bool ZapiszProfilDB(string nazwa_profil, string json_profilu)
        {
            bool zap = false;
            try
            {
                // The user id is the part of the decrypted sUser setting before the first '|'; if
                // it is not an integer, Convert.ToInt32 throws and the method returns false.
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

                        // The affected-row count is ignored; not throwing is the success test.
                        cmd.ExecuteNonQuery();
                        zap = true;
                    }
                    conn.Close();
                }
            }
            catch { }
            return zap;
        }
        /// <summary>
        /// Deletes the current user's row named sTyp + "_" + NazwaProfila. It reports success
        /// whenever nothing threw, even if no row matched.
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
                        // The name is read from NazwaProfila when this runs, not passed in, so it
                        // must stay the same until the save that follows.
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
            catch { }
            return zap;
        }
        /// <summary>
        /// Reads the Nazwa column returned by __i-sys_Pobierz_Liste_Parametow for this application
        /// and user. With sTyp "abc", rows "abc_P1", "klient_P2" and an empty name leave ["P1"]:
        /// the second keeps its prefix and fails the "klient_" filter. Errors are swallowed.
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
                            // Assigned before reading so a query with no rows leaves an empty list
                            // rather than null.
                            ListaProfil = new List<string>();
                            if (dr.HasRows)
                            {
                                List<string> lista = new List<string>();
                                while (dr.Read())
                                {
                                    string name = dr["Nazwa"].ToString();
                                    // Every occurrence of the prefix is removed, not just a
                                    // leading one: "abc_x_abc_y" becomes "x_y".
                                    name = name.Replace($"{sTyp}_", "");
                                    // Skips empty names and names containing "klient_" anywhere.
                                    if (!string.IsNullOrEmpty(name) && !name.Contains("klient_"))
                                    {
                                        lista.Add(name);
                                    }
                                }
                                // One assignment after the loop gives a single change
                                // notification; an exception during Read leaves the empty list set
                                // above.
                                ListaProfil = lista;
                            }
                            dr.Close();
                        }
                    }
                    conn.Close();
                }
            }
            catch { }
        }
        #endregion

        #region :: NotyfyProperity ::
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Setters name their property explicitly; the null-conditional call does nothing when no
        /// handler is attached.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

    }
}
