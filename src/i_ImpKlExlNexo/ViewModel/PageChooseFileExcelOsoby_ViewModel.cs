/*
 * Lets the user pick an Excel file or a saved profile, confirm a column mapping in a dialog, read
 * the mapped columns into a DataTable, and then write each row through
 * OperacjeNexoOsoba.ZapiszKartoteke on a worker thread. Choosing a file or profile writes the path
 * through SciezkaDoPliku into the application settings. The mapping dialog and
 * WyciaganieDanychWgMapingu both read the path from there, so it must be set before either runs. A
 * confirmed dialog supplies MappingColumns, and custom fields live in the static
 * PageSelectPropertyOsoba_ViewModel.SlownikPW; WyciaganieDanychWgMapingu turns both into a SELECT
 * list that fills TablicaDanych. FinishButton_Click then imports TablicaDanych row by row,
 * updating the bound progress properties and collecting one log entry per row.
 */
using Newtonsoft.Json;
using DlaNexo_WPF.ViewModels.Commands;
using i_ImpKlExlNexo.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using NexoHelperClass.Core;
using Pomocne;
using i_ImpKlExlNexo.Views;
using static Pomocne.Szyfrowanie;

namespace i_ImpKlExlNexo.ViewModel
{
    /// <summary>
    /// View model behind the page for importing person records from Excel; the view binds to its
    /// commands, progress values and two visibility flags.
    /// </summary>
    public class PageChooseFileExcelOsoby_ViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Most recent mapping window opened by Wybierz_Plik or WczytajProfil_Click, kept even when
        /// that dialog was cancelled.
        /// </summary>
        private Views.PropertyMappingOsoba pm;
        /// <summary>
        /// Last mapping window whose dialog returned true; while it is null, EdytujMapowanie_Click
        /// does nothing.
        /// </summary>
        private Views.PropertyMappingOsoba zatwierdzoneMapowanie;
        /// <summary>
        /// One entry per imported row, filled by FinishAction and shown by ZobaczLogi_Click; each
        /// import replaces the list, so only the latest run is shown.
        /// </summary>
        private List<string> logi = new List<string>();
        public PageChooseFileExcelOsoby_ViewModel()
        {
            // This assignment goes through the SciezkaDoPliku setter, so the prompt text is also
            // written to the saved settings.
            SciezkaDoPliku = "Aby wybrać plik Excel kliknij  przycisk \"Wybierz Plik\"";
            WybierzPlik = new RelayCommand(Wybierz_Plik);
            WyczyscPlik = new RelayCommand(Wyczysc_Plik);
            WczytajProfil = new RelayCommand(WczytajProfil_Click);
            EdytujMapowanie = new RelayCommand(EdytujMapowanie_Click);
            ZobaczExcel = new RelayCommand(radMapowanie_Click);
            ZobaczLogi = new RelayCommand(ZobaczLogi_Click);
            ZapiszProfil = new RelayCommand(ZapiszProfil_Click);
            Wczytaj = new RelayCommand(FinishButton_Click);
            // Default passed as the skip flag to ZapiszKartoteke for every row.
            Pomijaj = true;
            TrwaWczytywanie = false;
            // Visibility1 is shown once a mapping has been confirmed; Visibility2 is shown while
            // an import runs or once the progress bar is full.
            Visibility1 = Visibility.Hidden;
            Visibility2 = Visibility.Hidden;
        }
        public ICommand WybierzPlik { get; set; }
        public ICommand WyczyscPlik { get; set; }
        public ICommand WczytajProfil { get; set; }
        public ICommand EdytujMapowanie { get; set; }
        public ICommand ZobaczExcel { get; set; }
        public ICommand ZobaczLogi { get; set; }
        public ICommand ZapiszProfil { get; set; }
        public ICommand Wczytaj { get; set; }

        private Visibility _vis1;
        public Visibility Visibility1
        {
            get { return _vis1; }
            set { _vis1 = value; OnPropertyChanged("Visibility1"); }
        }
        private Visibility _vis2;
        public Visibility Visibility2
        {
            get { return _vis2; }
            set { _vis2 = value; OnPropertyChanged("Visibility2"); }
        }
        /// <summary>
        /// Unlike most properties here, Pomijaj and TrwaWczytywanie raise no change notification,
        /// so the view is not told when they change.
        /// </summary>
        private bool _pomijaj;
        public bool Pomijaj
        {
            get { return _pomijaj; }
            set { _pomijaj = value; }
        }
        private bool radKontrahentChecked;
        public bool RadKontrahentChecked
        {
            get { return radKontrahentChecked; }
            set { radKontrahentChecked = value; OnPropertyChanged("RadKontrahentChecked"); }
        }
        private bool radOsobaChecked;
        public bool RadOsobaChecked
        {
            get { return radOsobaChecked; }
            set { radOsobaChecked = value; OnPropertyChanged("RadOsobaChecked"); }
        }
        private bool radPracownikKontrahentaChecked;
        public bool RadPracownikKontrahentaChecked
        {
            get { return radPracownikKontrahentaChecked; }
            set
            {
                radPracownikKontrahentaChecked = value;
                OnPropertyChanged("RadPracownikKontrahentaChecked");

            }
        }
        private int _maxPB;
        /// <summary>
        /// Upper bound of the progress bar, set to the number of rows FinishAction will process.
        /// </summary>
        public int MaxProgressBar
        {
            get { return _maxPB; }
            set { _maxPB = value; OnPropertyChanged("MaxProgressBar"); }
        }
        private bool _trwa;
        /// <summary>
        /// Busy flag: set before the worker task starts and cleared at the end of FinishAction, it
        /// makes FinishButton_Click refuse a second import.
        /// </summary>
        public bool TrwaWczytywanie
        {
            get { return _trwa; }
            set { _trwa = value; }
        }

        private int _valuePB;
        public int ValueProgressBar
        {
            get { return _valuePB; }
            set
            {
                _valuePB = value;
                // Reaching the maximum shows the Visibility2 area. With MaxProgressBar at 0,
                // assigning 0 counts as reaching it and also shows the area.
                if (value == MaxProgressBar)
                {
                    Visibility2 = Visibility.Visible;
                }
                OnPropertyChanged("ValueProgressBar");
            }
        }
        private string _statusPB;
        public string StatusProgressBar
        {
            get { return _statusPB; }
            set { _statusPB = value; OnPropertyChanged("StatusProgressBar"); }
        }
        private string _sciezka;
        public string SciezkaDoPliku
        {
            get
            {
                return _sciezka;
            }
            set
            {
                _sciezka = value;
                // The path is saved into the settings on every assignment because other code reads
                // it from there and not from this property.
                Properties.Settings.Default.SciezkaDoPliku = value;
                Properties.Settings.Default.Save();
                OnPropertyChanged("SciezkaDoPliku");
            }
        }
        private PropertyClassOsoba _pc;
        /// <summary>
        /// Column mapping from the last confirmed dialog; each property holds the name of the sheet
        /// column that feeds it. Setting it raises no notification.
        /// </summary>
        public PropertyClassOsoba MappingColumns
        {
            get { return _pc; }
            set { _pc = value; }
        }
        private DataTable _dt;
        /// <summary>
        /// Rows read by WyciaganieDanychWgMapingu, with columns named after mapping properties. It
        /// is null after a failed read.
        /// </summary>
        public DataTable TablicaDanych
        {
            get { return _dt; }
            set { _dt = value; }
        }

        /// <summary>
        /// Picks a file and opens the mapping dialog for it. This runs only with an active licence
        /// and when CzySferaUruchomiona returns true.
        /// </summary>
        private void Wybierz_Plik(object obj)
        {
            try
            {
                if (Properties.Settings.Default.AktywnaLicencja)
                {
                    if (NexoHelperClass.Core.NexoHelperClass.CzySferaUruchomiona())
                    {
                        // Returns an empty string when the dialog is cancelled or fails, and in
                        // that case nothing changes.
                        string sPlik = WybierzSciezkePliku();
                        if (!string.IsNullOrEmpty(sPlik))
                        {
                            // Kept so that a cancelled dialog can put the earlier path back into
                            // the settings.
                            string poprzedniaSciezka = SciezkaDoPliku;
                            SciezkaDoPliku = sPlik;
                            // The new path must already be in the settings before this line,
                            // because the window is built from the settings value.
                            pm = new PropertyMappingOsoba(Properties.Settings.Default.SciezkaDoPliku);
                            pm.ShowDialog();
                            // DialogResult is null when the window closes without a result. Only
                            // an explicit true keeps the mapping and reloads the data; otherwise
                            // the previous path is put back.
                            if (pm.DialogResult.HasValue)
                            {
                                if (pm.DialogResult.Value)
                                {
                                    zatwierdzoneMapowanie = pm;
                                    Visibility1 = Visibility.Visible;
                                    MappingColumns = pm.PropertyMap;
                                    WyciaganieDanychWgMapingu();
                                }
                            }
                            // This covers both false and null results. A confirmed dialog leaves
                            // the new path in place.
                            if (pm.DialogResult != true) SciezkaDoPliku = poprzedniaSciezka;
                        }


                    }
                    else
                    {
                        MessageBox.Show("Brak połączenia se sferą nexo", "Sfera nexo", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
                else
                {
                    System.Windows.MessageBox.Show("Brak aktywnej licencji !", "Licencja", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            catch (OleDbException oleEx)
            {
                // WyciaganieDanychWgMapingu catches its own errors, so an OleDbException here
                // comes from the other steps, such as building or showing the mapping window.
                // Answering Yes leads to a second prompt in ZainstalujOLEDB.
                if (MessageBox.Show("Błąd odczytu pliku Excel:\n\n" + oleEx.Message + "\n\nJeśli błąd pojawia się w momencie otwierania pliku Excel,\nzainstaluj biblioteki OLEDB.\n\nCzy chcesz to zrobić teraz?\n", "Błąd odczytu pliku Excel", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                {
                    ZainstalujOLEDB();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Błąd odczytu pliku Excel:\n\n" + ex.Message, "Błąd odczytu pliku Excel", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }


        /// <summary>
        /// Resets the page to its starting state. It also clears the custom-field dictionary and
        /// dialog parameters held statically by other classes, which any later mapping would
        /// otherwise pick up. Errors are ignored.
        /// </summary>
        private void Wyczysc_Plik(object obj)
        {
            try
            {
                PageSelectPropertyOsoba_ViewModel.SlownikPW = null;
                PropertyMappingOsoba.Parametry = null;
                MappingColumns = null;
                MaxProgressBar = 0;
                // Because MaxProgressBar is 0, this assignment makes the ValueProgressBar setter
                // show Visibility2. The Hidden assignment below must therefore come after it.
                ValueProgressBar = 0;
                Visibility1 = Visibility.Hidden;
                Visibility2 = Visibility.Hidden;
                StatusProgressBar = "0/0";
                // Restoring the prompt also writes it into the settings as the file path.
                SciezkaDoPliku = "Aby wybrać plik Excel kliknij  przycisk \"Wybierz Plik\"";
            }
            catch { }
        }

        /// <summary>
        /// Loads a named profile from the database, restores its path and custom fields, and
        /// reopens the mapping dialog pre-filled from the profile. The same licence and connection
        /// checks as in Wybierz_Plik apply.
        /// </summary>
        private void WczytajProfil_Click(object obj)
        {
            try
            {
                if (Properties.Settings.Default.AktywnaLicencja)
                {
                    if (NexoHelperClass.Core.NexoHelperClass.CzySferaUruchomiona())
                    {
                        ZaladujProfilOsoba zp = new ZaladujProfilOsoba();
                        zp.ShowDialog();
                        // An empty name means the selection window was closed without a choice.
                        if (!string.IsNullOrEmpty(zp.NazwaProfilu))
                        {
                            // The "osoba" type becomes a name prefix in PobierzProfil. A read
                            // failure gives an empty string here, and a null profile is passed
                            // over without a message.
                            ProfilClassOsoba pc = Profil(PobierzProfil(zp.NazwaProfilu, "osoba"));
                            if (pc != null)
                            {
                                // Three outcomes are possible. If the saved file exists, the
                                // mapping continues. If a path is stored but the file is missing,
                                // the path is reported. If no parameters or no path are stored,
                                // the profile is reported as damaged.
                                if (pc.Parametry != null && !string.IsNullOrEmpty(pc.Parametry.SciezkaDoPliku) && System.IO.File.Exists(pc.Parametry.SciezkaDoPliku))
                                {
                                    // This must run before WyciaganieDanychWgMapingu, because that
                                    // method opens the file path held in the settings. Cancelling the
                                    // mapping dialog puts back the previous path and custom fields.
                                    string poprzedniaSciezka = SciezkaDoPliku;
                                    Dictionary<string, PWObjectOsoba> poprzedniSlownikPW = PageSelectPropertyOsoba_ViewModel.SlownikPW;
                                    SciezkaDoPliku = pc.Parametry.SciezkaDoPliku;
                                    PageSelectPropertyOsoba_ViewModel.SlownikPW = pc.SlownikPW;
                                    // The window is built from the whole profile, and then its
                                    // settings are assigned separately from the profile
                                    // parameters.
                                    pm = new PropertyMappingOsoba(pc);
                                    pm.Ustawienia = pc.Parametry;
                                    pm.ShowDialog();

                                    if (pm.DialogResult.HasValue)
                                    {
                                        if (pm.DialogResult.Value)
                                        {
                                            zatwierdzoneMapowanie = pm;
                                            Visibility1 = Visibility.Visible;
                                            MappingColumns = pm.PropertyMap;
                                            WyciaganieDanychWgMapingu();
                                        }
                                    }
                                    if (pm.DialogResult != true)
                                    {
                                        SciezkaDoPliku = poprzedniaSciezka;
                                        PageSelectPropertyOsoba_ViewModel.SlownikPW = poprzedniSlownikPW;
                                    }
                                }
                                else if (pc.Parametry != null && !string.IsNullOrEmpty(pc.Parametry.SciezkaDoPliku))
                                {
                                    // The stored path is shown so the user can see where the file
                                    // was expected.
                                    MessageBox.Show("Brak pliku w lokalizacji:\n" + pc.Parametry.SciezkaDoPliku, "Brak pliku Excel");
                                }
                                else
                                {
                                    MessageBox.Show("Uszkodzony zapis profilu.\nUsuń wpis i zapisz ponownie", "Błąd krytyczny");
                                }
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show("Brak połączenia se sferą nexo", "Sfera nexo", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
                else
                {
                    System.Windows.MessageBox.Show("Brak aktywnej licencji !", "Licencja", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Błąd wczytywania profilu:\n\n" + ex.Message, "Błąd");
            }
        }

        /// <summary>
        /// Reopens the mapping dialog with the current mapping, parameters and custom fields packed
        /// into a new profile object. Nothing is changed before the dialog, so cancelling needs no
        /// restore. Errors are ignored.
        /// </summary>
        private void EdytujMapowanie_Click(object obj)
        {
            try
            {
                // zatwierdzoneMapowanie is set only after a mapping dialog returned true, so
                // editing does nothing until a file or profile has been mapped.
                if (zatwierdzoneMapowanie != null)
                {
                    // The object is built fresh from the current state rather than from the loaded
                    // profile, so edits made earlier in this session carry over.
                    ProfilClassOsoba pc = new ProfilClassOsoba();
                    pc.UstawieniaMapowania = MappingColumns;
                    pc.Parametry = PropertyMappingOsoba.Parametry;
                    pc.SlownikPW = PageSelectPropertyOsoba_ViewModel.SlownikPW;
                    PropertyMappingOsoba p = new PropertyMappingOsoba(pc);
                    p.ShowDialog();
                    if (p.DialogResult.HasValue)
                    {
                        if (p.DialogResult.Value)
                        {
                            zatwierdzoneMapowanie = p;
                            MappingColumns = p.PropertyMap;
                            // The table is read again so that TablicaDanych matches the edited
                            // mapping.
                            WyciaganieDanychWgMapingu();
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Shows TablicaDanych in a preview window, even when it is null. The local pm hides the
        /// field of the same name.
        /// </summary>
        private void radMapowanie_Click(object obj)
        {
            PodgladMapowania pm = new PodgladMapowania(TablicaDanych);
            pm.ShowDialog();
        }
        private void ZobaczLogi_Click(object obj)
        {
            try
            {
                // Log entries are shown one per line.
                Views.Logi l = new Views.Logi(string.Join("\n", logi.ToArray()));
                l.ShowDialog();
            }
            catch { }
        }

        /// <summary>
        /// Asks a second time, and on Yes opens the download page for the OLEDB driver package in
        /// the default browser.
        /// </summary>
        private void ZainstalujOLEDB()
        {
            //Nie ma biblioteki OLEDB
            //czy chcesz przejść do strony producenta
            if (MessageBox.Show("Brak biblioteki OLEDB \n Czy chcesz przejść do strony producenta i pobierać wymagany pakiet.", "Brak pakietu", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                Process.Start("https://www.microsoft.com/en-us/download/details.aspx?id=13255");
            }
        }

        private void ZapiszProfil_Click(object obj)
        {
            // Saves the current mapping under the type "osoba", the same type string
            // WczytajProfil_Click passes to PobierzProfil.
            ZapiszProfilOsoba zp = new ZapiszProfilOsoba(MappingColumns, "osoba");
            zp.ShowDialog();
        }

        /// <summary>
        /// Returns the full path of the chosen file, or an empty string on cancel or error.
        /// </summary>
        private string WybierzSciezkePliku()
        {

            string s = string.Empty;
            try
            {
                Microsoft.Win32.OpenFileDialog op = new Microsoft.Win32.OpenFileDialog();
                op.Filter = "Plik excel 97 (*.xls)|*.xls|Plik excel (*.xlsx)|*.xlsx|Wszystkie pliki (*.*)|*.*";
                // The dialog result is ignored; a cancelled dialog leaves FileName empty, so the
                // check below covers it.
                op.ShowDialog();
                if (!string.IsNullOrEmpty(op.FileName))
                {
                    s = System.IO.Path.GetFullPath(op.FileName);
                }
            }
            catch { }
            return s;

        }

        /// <summary>
        /// Reads one stored profile value through a stored procedure and returns it, or an empty
        /// string when no row is found or anything fails.
        /// </summary>
        private string PobierzProfil(string nazwa_profilu, string typ)
        {
            string s = string.Empty;
            try
            {
                // The user id is the part of the decrypted user setting before the first '|'. A
                // missing or non-numeric part throws and gives an empty result.
                int idusera = Convert.ToInt32(Szyfrowanie.Deszyfrujv2(Properties.Settings.Default.sUser).Split('|')[0]);
                using (SqlConnection con = new SqlConnection(Szyfrowanie.Deszyfrujv2(Properties.Settings.Default.sConn)))
                {
                    con.Open();
                    using (SqlCommand com = new SqlCommand())
                    {
                        com.CommandType = CommandType.StoredProcedure;
                        com.Connection = con;
                        com.CommandText = "[__i-sys_Pobierz_Parametr]";
                        SqlParameter par = new SqlParameter();
                        par.ParameterName = "@nazwa_app";
                        par.SqlDbType = SqlDbType.NVarChar;
                        par.Value = Properties.Settings.Default.Nazwa;
                        com.Parameters.Add(par);
                        par = new SqlParameter();
                        // The name is prefixed with the type, so typ "osoba" and profile "Klienci"
                        // are looked up as "osoba_Klienci".
                        string sNazwaProfilu = typ + "_" + nazwa_profilu;
                        par.ParameterName = "@nazwa_profilu";
                        par.SqlDbType = SqlDbType.NVarChar;
                        par.Value = sNazwaProfilu;
                        com.Parameters.Add(par);
                        par = new SqlParameter();
                        par.ParameterName = "@id_usera";
                        par.SqlDbType = SqlDbType.Int;
                        par.Value = idusera;
                        com.Parameters.Add(par);
                        using (SqlDataReader dr = com.ExecuteReader())
                        {
                            if (dr.HasRows)
                            {
                                if (dr.Read())
                                {
                                    // Only the first row's Wartosc is used, and any further rows
                                    // are ignored.
                                    s = dr["Wartosc"].ToString();
                                }
                            }
                            dr.Close();
                        }
                    }
                    con.Close();
                }
            }
            catch { }
            return s;
        }
        /// <summary>
        /// The exception is rethrown, and the caller's catch ends the profile load with a message.
        /// </summary>
        private ProfilClassOsoba Profil(string json)
        {
            ProfilClassOsoba pc = null;
            try
            {
                pc = JsonConvert.DeserializeObject<ProfilClassOsoba>(json);
            }
            catch (Exception)
            {
                throw;
            }
            return pc;
        }
        /// <summary>
        /// Builds a SELECT list of the mapped sheet columns, each aliased to the property it feeds.
        /// For example, Imie mapped to "First name" gives "[First name] as [Imie]". If anything
        /// fails, a message is shown and TablicaDanych is cleared.
        /// </summary>
        private void WyciaganieDanychWgMapingu()
        {
            try
            {
                // The list is sent, together with the connection string for the path held in the
                // settings, to DlaExcel.CzytajDane, which returns the table.
                string sSQL = "SELECT ";
                // iSql counts the columns added so far. Only the first column goes in without a
                // leading comma, so two mapped columns give "SELECT [A] as [Imie] , [B] as
                // [Nazwisko]".
                int iSql = 0;
                foreach (var item in MappingColumns.GetType().GetProperties())
                {
                    string alias = string.Format(" as [{0}]", item.Name);
                    string nazwaKolumny = string.Format("[{0}]", item.GetValue(MappingColumns, null));
                    // A null or empty mapping value formats to "[]", which is empty once the
                    // brackets are stripped, so unmapped properties are skipped.
                    if (!string.IsNullOrEmpty(nazwaKolumny.Replace("[", "").Replace("]", "")))
                    {
                        sSQL += (iSql == 0) ? nazwaKolumny + alias : " , " + nazwaKolumny + alias;
                        iSql += 1;
                    }
                }

                //Dodawanie Adres'u
                if (MappingColumns.Adres != null)
                {
                    // Each nested group has its own try, so a failure there keeps the columns
                    // added so far and goes on to the next group.
                    try
                    {
                        foreach (var item in MappingColumns.Adres.GetType().GetProperties())
                        {
                            string alias = string.Format(" as [{0}]", item.Name);
                            string nazwaKolumny = string.Format("[{0}]", item.GetValue(MappingColumns.Adres, null));
                            if (!string.IsNullOrEmpty(nazwaKolumny.Replace("[", "").Replace("]", "")))
                            {
                                sSQL += (iSql == 0) ? nazwaKolumny + alias : " , " + nazwaKolumny + alias;
                                iSql += 1;
                            }
                        }
                    }
                    catch { }
                }

                //Dodawanie AdresyDodatkowe
                if (MappingColumns.AdresyDodatkowe != null)
                {
                    try
                    {
                        foreach (var item in MappingColumns.AdresyDodatkowe.GetType().GetProperties())
                        {
                            string alias = string.Format(" as [{0}]", item.Name);
                            string nazwaKolumny = string.Format("[{0}]", item.GetValue(MappingColumns.AdresyDodatkowe, null));
                            if (!string.IsNullOrEmpty(nazwaKolumny.Replace("[", "").Replace("]", "")))
                            {
                                sSQL += (iSql == 0) ? nazwaKolumny + alias : " , " + nazwaKolumny + alias;
                                iSql += 1;
                            }
                        }
                    }
                    catch { }
                }

                //Dodawanie Kontakty
                if (MappingColumns.Kontakty != null)
                {
                    try
                    {
                        foreach (var item in MappingColumns.Kontakty.GetType().GetProperties())
                        {
                            string alias = string.Format(" as [{0}]", item.Name);
                            string nazwaKolumny = string.Format("[{0}]", item.GetValue(MappingColumns.Kontakty, null));
                            if (!string.IsNullOrEmpty(nazwaKolumny.Replace("[", "").Replace("]", "")))
                            {
                                sSQL += (iSql == 0) ? nazwaKolumny + alias : " , " + nazwaKolumny + alias;
                                iSql += 1;
                            }
                        }
                    }
                    catch { }
                }
                // Custom fields are added last. Each alias is prefixed with its dictionary key, so
                // key "K" and property Name give "[col] as [K_Name]", and fields under different
                // keys do not clash.
                if (PageSelectPropertyOsoba_ViewModel.SlownikPW != null && PageSelectPropertyOsoba_ViewModel.SlownikPW.Count > 0)
                {
                    for (int i = 0; i < PageSelectPropertyOsoba_ViewModel.SlownikPW.Count; i++)
                    {
                        string key = PageSelectPropertyOsoba_ViewModel.SlownikPW.Keys.ToList()[i];
                        foreach (var item in PageSelectPropertyOsoba_ViewModel.SlownikPW[key].GetType().GetProperties())
                        {
                            string alias = string.Format(" as [{0}_{1}]", key, item.Name);
                            string nazwaKolumny = string.Format("[{0}]", item.GetValue(PageSelectPropertyOsoba_ViewModel.SlownikPW[key], null));
                            if (!string.IsNullOrEmpty(nazwaKolumny.Replace("[", "").Replace("]", "")))
                            {
                                sSQL += (iSql == 0) ? nazwaKolumny + alias : " , " + nazwaKolumny + alias;
                                iSql += 1;
                            }
                        }
                    }
                }

                //Otwieranie Excela, pobieranie danych
                DlaExcel obj = new DlaExcel();
                // On success the earlier table is replaced whole by the new one.
                TablicaDanych = obj.CzytajDane(obj.GetConnectionString(Properties.Settings.Default.SciezkaDoPliku), sSQL);
            }
            catch (Exception ex)
            {
                // The earlier table no longer matches the mapping, so it is dropped and not
                // imported.
                TablicaDanych = null;
                MessageBox.Show("Błąd odczytu pliku Excel:\n\n" + ex.Message, "Błąd odczytu pliku Excel", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Every caller in this class passes the property name explicitly, so the CallerMemberName
        /// default is not used here.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Starts the import unless one is already running, and only when CzySferaUruchomiona
        /// returns true. Being async void, it returns to the caller at the first await.
        /// </summary>
        public async void FinishButton_Click(object obj)
        {
            try
            {
                if (!TrwaWczytywanie)
                {
                    if (NexoHelperClass.Core.NexoHelperClass.CzySferaUruchomiona())
                    {
                        // The import runs on a worker thread so the window stays responsive. The
                        // progress properties are updated from that thread. The busy flag is set
                        // before the task starts, so a quick second click is refused.
                        TrwaWczytywanie = true;
                        // Errors inside FinishAction are handled there, so this await normally
                        // completes without throwing.
                        await Task.Run(() => FinishAction());
                    }
                    else
                    {
                        MessageBox.Show("Brak połączenia ze sferą nexo !", "Sfera nexo");
                    }
                }
                else
                {
                    MessageBox.Show("Trwa wczytywanie danych do nexo\nSpróbuj ponownie później", "Zapis do nexo");
                }
            }
            catch { }
        }
        /// <summary>
        /// Runs on the worker thread and writes every row of TablicaDanych through ZapiszKartoteke.
        /// It resets the static counters, progress values and log before the loop, and reports
        /// counts afterwards. A row error asks the user whether to stop.
        /// </summary>
        private void FinishAction()
        {
            try
            {
                // The busy flag, already set by FinishButton_Click, is cleared at the end of
                // FinishAction, even after an error, because the outer catch does not rethrow.
                TrwaWczytywanie = true;
                // The counters are static on OperacjeNexoOsoba, so they must be reset here or they
                // would add to the previous run.
                Models.OperacjeNexoOsoba.iIlePominieto = 0;
                Models.OperacjeNexoOsoba.iIleWczytano = 0;
                // A new list replaces the old one, so ZobaczLogi_Click shows only this run.
                logi = new List<string>();
                BinClass obj = new BinClass();
                // This takes a reference to the current table; any later reassignment of
                // TablicaDanych does not change the rows in this loop.
                DataTable dt = TablicaDanych;
                obj.DajWartosciObiektuJakoListaString(MappingColumns);

                ValueProgressBar = 0;
                Visibility2 = Visibility.Visible;
                int iWszystkichLinii;
                if (Properties.Settings.Default.CzyDemo == false)
                {
                    // Without a loaded table, this line throws, and the outer catch shows its
                    // message.
                    iWszystkichLinii = dt.Rows.Count;
                }
                else
                {
                    // The demo licence imports at most 5 rows: 120 rows give 5, 3 rows give 3, and
                    // no table gives 0.
                    iWszystkichLinii = dt == null ? 0 : Math.Min(5, dt.Rows.Count);
                    MessageBox.Show("Wersja demo ograniczona do 5 wierszy", "Licencja demo", MessageBoxButton.OK, MessageBoxImage.Warning);
                }

                // This is set after the demo cap, so the bar's maximum matches the number of rows
                // the loop will process.
                MaxProgressBar = iWszystkichLinii;
                // ZapiszKartoteke reads this static line counter; it starts again at 1 for each
                // run.
                Models.OperacjeNexoOsoba.linia = 1;
                for (int i = 0; i < iWszystkichLinii; i++)
                {
                    try
                    {
                        string log = string.Empty;
                        // The shown number is one past the rows handled so far: after 2 of 10 rows
                        // it reads "Wczytywanie 3 z 10".
                        StatusProgressBar = "Wczytywanie " + (ValueProgressBar + 1) + " z " + MaxProgressBar;

                        // The row is written, and its log text is added only when no exception is
                        // thrown.
                        Models.OperacjeNexoOsoba.ZapiszKartoteke(dt.Rows[i], Pomijaj, out log);
                        ValueProgressBar++;
                        logi.Add(log);
                    }
                    catch (Exception ex)
                    {
                        MessageBoxResult dr = MessageBox.Show("Bład podczas wczytywania danych\n\n" + ex.Message + "\n\nCzy zatrzymać wczytywanie?", "Błąd", MessageBoxButton.YesNo, MessageBoxImage.Error);
                        // A failed row still moves the bar forward, so answering No continues with
                        // the next row and the count stays aligned.
                        ValueProgressBar++;
                        if (dr == MessageBoxResult.Yes)
                        {
                            // Stopping resets the bar to 0 before leaving the loop. The summary
                            // below still reports the counters reached so far.
                            ValueProgressBar = 0;
                            break;
                        }
                    }
                }
                // The final status replaces the per-row text and shows the written and skipped
                // counts kept by OperacjeNexoOsoba.
                StatusProgressBar = "Wczytano: " + Models.OperacjeNexoOsoba.iIleWczytano.ToString() + " Pominięto: " + Models.OperacjeNexoOsoba.iIlePominieto.ToString();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Błąd przy zapisywaniu danych do nexo\n" + ex.Message, "Bład ");
            }
            // This line is outside the try, so the flag is cleared after both success and error
            // and a new import can start.
            TrwaWczytywanie = false;
        }
    }
}
