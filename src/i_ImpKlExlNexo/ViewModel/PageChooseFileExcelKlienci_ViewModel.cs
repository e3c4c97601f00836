/*
 * Drives the WPF page that imports client records from an Excel file into nexo. A file is chosen
 * directly or taken from a saved profile, and a PropertyMappingKlient dialog maps Excel columns
 * onto client fields. Once the mapping is accepted, WyciaganieDanychWgMapingu turns it into a
 * SELECT list, reads the sheet into TablicaDanych through DlaExcel and keeps it. The Wczytaj
 * command then runs FinishAction on a background task, which passes each row to
 * OperacjeNexoKlient.ZapiszKartoteke and updates the progress properties and the log. State is
 * shared through statics (PageSelectPropertyKlient_ViewModel.SlownikPW,
 * PropertyMappingKlient.Parametry) and through Settings.Default.SciezkaDoPliku, which the path
 * setter keeps in step.
 */
using Pomocne;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using DlaNexo_WPF.ViewModels.Commands;
using i_ImpKlExlNexo.Models;
using i_ImpKlExlNexo.Properties;
using i_ImpKlExlNexo.Views;
using Microsoft.Win32;
using Newtonsoft;
using NexoHelperClass.Core;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBox = System.Windows.MessageBox;
using MessageBoxImage = System.Windows.MessageBoxImage;
using MessageBoxResult = System.Windows.MessageBoxResult;

namespace i_ImpKlExlNexo.ViewModel
{
    /// <summary>
    /// Most bound properties raise PropertyChanged, but Pomijaj, TrwaWczytywanie, MappingColumns
    /// and TablicaDanych do not, so changes to those four are not announced to bindings.
    /// </summary>
    public class PageChooseFileExcelKlienci_ViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The most recent mapping dialog opened from a file or a profile, kept whether or not the
        /// user accepted it.
        /// </summary>
        private PropertyMappingKlient pm;
        /// <summary>
        /// The last accepted mapping dialog; being non-null is the only condition
        /// EdytujMapowanie_Click checks before it opens the editor again.
        /// </summary>
        private PropertyMappingKlient zatwierdzoneMapowanie;
        /// <summary>
        /// Backs Visibility1, which becomes Visible once a mapping has been accepted and Hidden
        /// again on clear.
        /// </summary>
        private Visibility _vis1;
        /// <summary>
        /// Backs Visibility2, which is shown when an import starts or when ValueProgressBar reaches
        /// MaxProgressBar.
        /// </summary>
        private Visibility _vis2;
        private bool _pomijaj;
        private bool radKontrahentChecked;
        private bool radOsobaChecked;
        private bool radPracownikKontrahentaChecked;
        private int _maxPB;
        /// <summary>
        /// Import-in-progress flag that FinishButton_Click checks to refuse a second concurrent
        /// run.
        /// </summary>
        private bool _trwa;
        private int _valuePB;
        private string _statusPB;
        private string _sciezka;
        private PropertyClassKlient _pc;
        private DataTable _dt;
        /// <summary>
        /// One entry per row that ZapiszKartoteke processed without throwing; FinishAction replaces
        /// the list at the start of each import, and ZobaczLogi_Click shows it.
        /// </summary>
        private List<string> logi = new List<string>();

        /// <summary>
        /// Assigning the prompt text through SciezkaDoPliku also writes it to
        /// Settings.Default.SciezkaDoPliku and saves, so the stored path holds this text until a
        /// real file is chosen.
        /// </summary>
        public PageChooseFileExcelKlienci_ViewModel()
        {

            SciezkaDoPliku = "Aby wybrać plik Excel kliknij  przycisk \"Wybierz Plik\"";
            // ZobaczExcel is bound to radMapowanie_Click (data preview) and Wczytaj to
            // FinishButton_Click (the import); the other commands match their handlers by name.
            WybierzPlik = new RelayCommand(Wybierz_Plik);
            WyczyscPlik = new RelayCommand(Wyczysc_Plik);
            WczytajProfil = new RelayCommand(WczytajProfil_Click);
            EdytujMapowanie = new RelayCommand(EdytujMapowanie_Click);
            ZobaczExcel = new RelayCommand(radMapowanie_Click);
            ZobaczLogi = new RelayCommand(ZobaczLogi_Click);
            ZapiszProfil = new RelayCommand(ZapiszProfil_Click);
            Wczytaj = new RelayCommand(FinishButton_Click);

            // Pomijaj starts as true and is passed unchanged to ZapiszKartoteke for every row.
            Pomijaj = true;
            TrwaWczytywanie = false;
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


        public Visibility Visibility1
        {
            get { return _vis1; }
            set
            {
                _vis1 = value;
                OnPropertyChanged("Visibility1");
            }
        }

        public Visibility Visibility2
        {
            get { return _vis2; }
            set
            {
                _vis2 = value;
                OnPropertyChanged("Visibility2");
            }
        }

        public bool Pomijaj
        {
            get { return _pomijaj; }
            set { _pomijaj = value; }
        }

        public bool RadKontrahentChecked
        {
            get { return radKontrahentChecked; }
            set
            {
                radKontrahentChecked = value;
                OnPropertyChanged("RadKontrahentChecked");
            }
        }
        public bool RadOsobaChecked
        {
            get { return radOsobaChecked; }
            set
            {
                radOsobaChecked = value;
                OnPropertyChanged("RadOsobaChecked");
            }
        }
        public bool RadPracownikKontrahentaChecked
        {
            get { return radPracownikKontrahentaChecked; }
            set
            {
                radPracownikKontrahentaChecked = value;
                OnPropertyChanged("RadPracownikKontrahentaChecked");
            }
        }



        public int MaxProgressBar
        {
            get { return _maxPB; }
            set
            {
                _maxPB = value;
                this.OnPropertyChanged("MaxProgressBar");
            }
        }

        public bool TrwaWczytywanie
        {
            get { return _trwa; }
            set
            {
                _trwa = value;
            }
        }

        /// <summary>
        /// Reaching MaxProgressBar shows Visibility2. With MaxProgressBar at 0, setting 0 already
        /// counts as reaching it, so callers that reset both must hide Visibility2 afterwards.
        /// </summary>
        public int ValueProgressBar
        {
            get { return _valuePB; }
            set
            {
                _valuePB = value;
                if (value == MaxProgressBar)
                { Visibility2 = Visibility.Visible; }
                this.OnPropertyChanged("ValueProgressBar");

            }
        }

        public string StatusProgressBar
        {
            get { return _statusPB; }
            set
            {
                _statusPB = value;
                this.OnPropertyChanged("StatusProgressBar");
            }
        }

        /// <summary>
        /// The setter saves every value to application settings at once. Code that reads
        /// Settings.Default.SciezkaDoPliku, such as the mapping dialog constructor and
        /// WyciaganieDanychWgMapingu, therefore sees whatever was last assigned here, prompt text
        /// included.
        /// </summary>
        public string SciezkaDoPliku
        {

            get
            {
                return _sciezka;
            }
            set
            {
                _sciezka = value;
                Settings.Default.SciezkaDoPliku = value;
                Settings.Default.Save();
                this.OnPropertyChanged("SciezkaDoPliku");
            }
        }

        /// <summary>
        /// The accepted mapping, whose property values are Excel column names and whose property
        /// names become column aliases in the query.
        /// </summary>
        public PropertyClassKlient MappingColumns
        {
            get
            {
                return _pc;
            }
            set
            {
                _pc = value;
            }
        }

        /// <summary>
        /// Rows read from Excel under the current mapping; set to null when a read fails, and read
        /// once by FinishAction at the start of an import.
        /// </summary>
        public DataTable TablicaDanych
        {
            get
            {
                return _dt;
            }
            set
            {
                _dt = value;
            }
        }

        /// <summary>
        /// Needs an active licence and a running nexo connection. An empty path from
        /// WybierzSciezkePliku means the user cancelled, and then nothing changes.
        /// </summary>
        private void Wybierz_Plik(object obj)
        {
            try
            {
                if (Settings.Default.AktywnaLicencja)
                {
                    if (NexoHelperClass.Core.NexoHelperClass.CzySferaUruchomiona())
                    {
                        string sciezka = WybierzSciezkePliku();
                        if (!string.IsNullOrEmpty(sciezka))
                        {
                            string poprzedniaSciezka = SciezkaDoPliku;
                            // The path has to be assigned before the dialog is built, because the
                            // dialog is constructed from the settings value that this setter
                            // updates.
                            SciezkaDoPliku = sciezka;
                            pm = new PropertyMappingKlient(i_ImpKlExlNexo.Properties.Settings.Default.SciezkaDoPliku);
                            pm.ShowDialog();
                            // The new mapping and data are applied only when the dialog returns
                            // true. Cancelling keeps the previous path, mapping and table.
                            if (pm.DialogResult.HasValue)
                            {
                                if (pm.DialogResult.Value)
                                {
                                    zatwierdzoneMapowanie = pm;
                                    Visibility1 = Visibility.Visible;
                                    MappingColumns = pm.PropertyMap;
                                    // Rebuilds TablicaDanych from the newly accepted mapping. This
                                    // call handles its own errors, so it cannot raise the
                                    // exceptions caught below.
                                    WyciaganieDanychWgMapingu();
                                }
                            }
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
                    MessageBox.Show("Brak aktywnej licencji !", "Licencja", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            catch (OleDbException oleEx)
            {
                if (MessageBox.Show("Błąd odczytu pliku Excel:\n\n" + oleEx.Message + "\n\nJeśli błąd pojawia się w momencie otwierania pliku Excel,\nzainstaluj biblioteki OLEDB.\n\nCzy chcesz to zrobić teraz?\n", "Błąd odczytu pliku Excel", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                { ZainstalujOLEDB(); }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Błąd odczytu pliku Excel:\n\n" + ex.Message, "Błąd odczytu pliku Excel", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Resets the static mapping parameters and custom-field dictionary that other pages and
        /// the query builder share, and restores the prompt path. TablicaDanych, logi and
        /// zatwierdzoneMapowanie keep their values.
        /// </summary>
        private void Wyczysc_Plik(object obj)
        {
            try
            {
                PageSelectPropertyKlient_ViewModel.SlownikPW = null;
                PropertyMappingKlient.Parametry = null;
                MappingColumns = null;
                MaxProgressBar = 0;
                // Runs after MaxProgressBar is set to 0, so this 0 counts as reaching the maximum
                // and makes Visibility2 visible; the Hidden assignment two lines down must
                // therefore stay after it.
                ValueProgressBar = 0;
                Visibility1 = Visibility.Hidden;
                Visibility2 = Visibility.Hidden;
                StatusProgressBar = "0/0";
                SciezkaDoPliku = "Aby wybrać plik Excel kliknij  przycisk \"Wybierz Plik\"";
            }
            catch { }
        }

        /// <summary>
        /// Loads a saved profile from the database by the name picked in the ZaladujProfilKlient
        /// dialog; an empty name means the dialog was cancelled. A profile that deserializes to
        /// null is ignored without a message.
        /// </summary>
        private void WczytajProfil_Click(object obj)
        {
            try
            {
                if (Settings.Default.AktywnaLicencja)
                {
                    if (NexoHelperClass.Core.NexoHelperClass.CzySferaUruchomiona())
                    {
                        ZaladujProfilKlient lp = new ZaladujProfilKlient();
                        lp.ShowDialog();
                        if (!string.IsNullOrEmpty(lp.NazwaProfilu))
                        {
                            // PobierzProfil adds the "klient_" prefix, so a profile named "Moj" is
                            // looked up as "klient_Moj". Invalid JSON is rethrown by Profil and
                            // reported by the catch at the end of this method.
                            ProfilClassKlient pr = Profil(PobierzProfil(lp.NazwaProfilu, "klient_"));
                            if (pr != null)
                            {
                                // Three outcomes: a path to an existing file opens the mapping
                                // dialog; a path whose file is gone shows the missing-file
                                // message; a missing Parametry or empty path is reported as a
                                // damaged profile.
                                if ((pr.Parametry != null) && !string.IsNullOrEmpty(pr.Parametry.SciezkaDoPliku) && File.Exists(pr.Parametry.SciezkaDoPliku))
                                {
                                    // Cancelling the mapping dialog puts back the previous path and
                                    // custom fields.
                                    string poprzedniaSciezka = SciezkaDoPliku;
                                    // Kept together with the path so that a cancelled dialog
                                    // restores both; the profile's dictionary replaces the shared
                                    // one before the dialog opens.
                                    Dictionary<string, PWObjectKlient> poprzedniSlownikPW = PageSelectPropertyKlient_ViewModel.SlownikPW;
                                    SciezkaDoPliku = pr.Parametry.SciezkaDoPliku;
                                    //odtworzyć słownik pw -- zapis w profilu

                                    PageSelectPropertyKlient_ViewModel.SlownikPW = pr.SlownikPW;
                                    // SlownikPW already holds the profile's custom fields at this
                                    // point, which WyciaganieDanychWgMapingu needs once the dialog
                                    // is accepted, since it builds the custom-field columns from
                                    // that dictionary.
                                    pm = new PropertyMappingKlient(pr);
                                    // The profile's saved parameters are assigned to the dialog
                                    // after it is constructed and before it is shown.
                                    pm.Ustawienia = pr.Parametry;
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
                                        PageSelectPropertyKlient_ViewModel.SlownikPW = poprzedniSlownikPW;
                                    }
                                }
                                else if ((pr.Parametry != null) && !string.IsNullOrEmpty(pr.Parametry.SciezkaDoPliku))
                                {
                                    MessageBox.Show("Brak pliku w lokalizacji:\n" + pr.Parametry.SciezkaDoPliku, "Brak pliku Excel");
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
                    MessageBox.Show("Brak aktywnej licencji !", "Licencja", MessageBoxButton.OK, MessageBoxImage.Warning);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("Błąd wczytywania profilu:\n\n" + ex.Message, "Błąd");
            }
        }

        /// <summary>
        /// Reopens the mapping editor from in-memory state rather than the database: the current
        /// MappingColumns, the static PropertyMappingKlient.Parametry and the shared custom-field
        /// dictionary are packed into a new profile object. Acceptance re-reads the data;
        /// cancelling or any exception changes nothing and shows no message.
        /// </summary>
        private void EdytujMapowanie_Click(object obj)
        {
            try
            {
                if (zatwierdzoneMapowanie != null)
                {
                    ProfilClassKlient pr = new ProfilClassKlient();


                    pr.UstawieniaMapowania = MappingColumns;
                    pr.Parametry = PropertyMappingKlient.Parametry;
                    //slownik pw
                    pr.SlownikPW = PageSelectPropertyKlient_ViewModel.SlownikPW;
                    PropertyMappingKlient pmp = new PropertyMappingKlient(pr);
                    pmp.ShowDialog();
                    if (pmp.DialogResult.HasValue)
                    {
                        if (pmp.DialogResult.Value)
                        {
                            zatwierdzoneMapowanie = pmp;
                            MappingColumns = pmp.PropertyMap;
                            WyciaganieDanychWgMapingu();
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Opens a preview of the rows currently held, which may be null if no read has succeeded
        /// yet.
        /// </summary>
        private void radMapowanie_Click(object obj)
        {
            PodgladMapowania pd = new PodgladMapowania(TablicaDanych);
            pd.ShowDialog();
        }

        /// <summary>
        /// Shows the log entries one per line; before the first import the list is empty.
        /// </summary>
        private void ZobaczLogi_Click(object obj)
        {
            try
            {
                Logi lp = new Logi(String.Join("\n", logi.ToArray()));
                lp.ShowDialog();
            }
            catch { }
        }

        /// <summary>
        /// Asks for a second confirmation, then hands the download page address to the shell
        /// through Process.Start.
        /// </summary>
        private void ZainstalujOLEDB()
        {
            if (MessageBox.Show("Brak biblioteki OLEDB \n Czy chcesz przejść do strony producenta i pobierać wymagany pakiet.", "Brak pakietu", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                Process.Start("https://www.microsoft.com/en-us/download/details.aspx?id=13255");

        }

        /// <summary>
        /// Saves the current MappingColumns under type "klient"; nothing checks whether a mapping
        /// has been accepted first.
        /// </summary>
        private void ZapiszProfil_Click(object obj)
        {
            ZapiszProfilKlient ZP = new ZapiszProfilKlient(MappingColumns, "klient");
            ZP.ShowDialog();
        }

        /// <summary>
        /// Returns an empty string when the dialog is cancelled or throws, which callers treat as
        /// "no file chosen". The ShowDialog result is ignored, and an empty FileName is what
        /// signals cancellation.
        /// </summary>
        private string WybierzSciezkePliku()
        {
            string sciezka = "";
            try
            {
                // Create OpenFileDialog 
                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();

                // Set filter for file extension 
                dlg.Filter = "Plik excel 97 (*.xls)|*.xls|Plik excel (*.xlsx)|*.xlsx|Wszystkie pliki (*.*)|*.*";


                // Display OpenFileDialog by calling ShowDialog method 
                dlg.ShowDialog();


                // Get the selected file name 
                if (string.IsNullOrEmpty(dlg.FileName) == false)
                {
                    // Normalises the chosen name into an absolute path before it is stored and
                    // saved.
                    sciezka = Path.GetFullPath(dlg.FileName);

                }

            }
            catch
            {
            }
            return sciezka;
        }

        /// <summary>
        /// Returns the stored JSON text of a profile, or an empty string when no row matches or
        /// anything fails, including decryption, parsing or the database call.
        /// </summary>
        private string PobierzProfil(string nazwa_profilu, string typ)
        {
            string profil = "";
            try
            {
                nazwa_profilu = typ + nazwa_profilu;
                // The user id is the text before the first '|' in the decrypted user setting,
                // converted to int; a non-numeric value throws and ends in the empty result.
                int iid_usera = Convert.ToInt32(Szyfrowanie.Deszyfrujv2(Properties.Settings.Default.sUser).Split('|')[0]);
                using (SqlConnection connection = new SqlConnection(Szyfrowanie.Deszyfrujv2(Properties.Settings.Default.sConn)))
                {

                    connection.Open();
                    using (SqlCommand queryCommand = new SqlCommand())
                    {
                        queryCommand.CommandType = CommandType.StoredProcedure;
                        queryCommand.Connection = connection;
                        // Looks the value up by application name, prefixed profile name and user
                        // id, so each user sees only profiles stored under their own id for this
                        // application.
                        queryCommand.CommandText = "[__i-sys_Pobierz_Parametr]";
                        SqlParameter param_app = new SqlParameter();
                        param_app.ParameterName = "@nazwa_app";
                        param_app.SqlDbType = SqlDbType.NVarChar;
                        param_app.Value = i_ImpKlExlNexo.Properties.Settings.Default.Nazwa;
                        queryCommand.Parameters.Add(param_app);

                        SqlParameter param_prof = new SqlParameter();
                        param_prof.ParameterName = "@nazwa_profilu";
                        param_prof.SqlDbType = SqlDbType.NVarChar;
                        param_prof.Value = nazwa_profilu;
                        queryCommand.Parameters.Add(param_prof);

                        SqlParameter param_user_id = new SqlParameter();
                        param_user_id.ParameterName = "@id_usera";
                        param_user_id.SqlDbType = SqlDbType.Int;
                        param_user_id.Value = iid_usera;
                        queryCommand.Parameters.Add(param_user_id);

                        using (SqlDataReader dr = queryCommand.ExecuteReader())
                        {
                            // Only the first returned row is used; its Wartosc column holds the
                            // JSON.
                            if ((dr.HasRows) && dr.Read())
                            {
                                profil = dr["Wartosc"].ToString();
                            }
                            dr.Close();
                        }
                    }
                    connection.Close();
                }
            }
            catch
            {

            }

            return profil;
        }

        /// <summary>
        /// Rethrows parsing errors unchanged, so the caller decides how to report a damaged
        /// profile.
        /// </summary>
        private ProfilClassKlient Profil(string json)
        {
            ProfilClassKlient profil = null;
            try
            {
                profil = Newtonsoft.Json.JsonConvert.DeserializeObject<ProfilClassKlient>(json);
            }
            catch (Exception)
            {
                throw;
            }
            return profil;
        }

        /// <summary>
        /// Builds only the SELECT list from the mapping by reflection and passes it, with a
        /// connection string for the saved path, to DlaExcel.CzytajDane. Each mapped value becomes
        /// a bracketed column with the property name as alias, e.g. a property Nazwa mapped to
        /// column Firma gives "[Firma] as [Nazwa]", and later entries are prefixed with " , ".
        /// </summary>
        private void WyciaganieDanychWgMapingu()
        {
            try
            {

                string query = "SELECT ";
                // Counts the columns added so far; it decides whether the separator is needed and
                // carries on across all the groups below.
                int i = 0;
                foreach (PropertyInfo prop in MappingColumns.GetType().GetProperties())
                {
                    string alias = string.Format(" as [{0}]", prop.Name);
                    string nazwaKolumny = string.Format("[{0}]", prop.GetValue(MappingColumns, null));
                    // Null or empty values format as "[]", which is empty once the brackets are
                    // stripped, so unmapped fields are left out of the query.
                    if (!string.IsNullOrEmpty(nazwaKolumny.Replace("[", "").Replace("]", "")))
                    {
                        query += (i == 0) ? nazwaKolumny + alias : " , " + nazwaKolumny + alias;
                        i++;
                    }
                }
                if (MappingColumns.Adres != null)
                {
                    // Each nested group has its own silent catch: a failure part way through keeps
                    // the columns already appended and drops the rest of that group, and the read
                    // still goes ahead.
                    try
                    {
                        foreach (PropertyInfo prop in MappingColumns.Adres.GetType().GetProperties())
                        {
                            string alias = string.Format(" as [{0}]", prop.Name);
                            string nazwaKolumny = string.Format("[{0}]", prop.GetValue(MappingColumns.Adres, null));
                            if (!string.IsNullOrEmpty(nazwaKolumny.Replace("[", "").Replace("]", "")))
                            {
                                query += (i == 0) ? nazwaKolumny + alias : " , " + nazwaKolumny + alias;
                                i++;
                            }
                        }
                    }
                    catch { }
                }

                if (MappingColumns.AdresyDodatkowe != null)
                {
                    try
                    {
                        foreach (PropertyInfo prop in MappingColumns.AdresyDodatkowe.GetType().GetProperties())
                        {
                            string alias = string.Format(" as [{0}]", prop.Name);
                            string nazwaKolumny = string.Format("[{0}]", prop.GetValue(MappingColumns.AdresyDodatkowe, null));
                            if (!string.IsNullOrEmpty(nazwaKolumny.Replace("[", "").Replace("]", "")))
                            {
                                query += (i == 0) ? nazwaKolumny + alias : " , " + nazwaKolumny + alias;
                                i++;
                            }
                        }
                    }
                    catch { }
                }

                if (MappingColumns.Kontakty != null)
                {
                    try
                    {
                        foreach (PropertyInfo prop in MappingColumns.Kontakty.GetType().GetProperties())
                        {
                            string alias = string.Format(" as [{0}]", prop.Name);
                            string nazwaKolumny = string.Format("[{0}]", prop.GetValue(MappingColumns.Kontakty, null));
                            if (!string.IsNullOrEmpty(nazwaKolumny.Replace("[", "").Replace("]", "")))
                            {
                                query += (i == 0) ? nazwaKolumny + alias : " , " + nazwaKolumny + alias;
                                i++;
                            }
                        }
                    }
                    catch { }
                }

                //Pola własne
                if ((PageSelectPropertyKlient_ViewModel.SlownikPW != null) && (PageSelectPropertyKlient_ViewModel.SlownikPW.Count > 0))
                {
                    // Custom fields get the alias key_property, so a dictionary key K with
                    // property P mapped to column C gives "[C] as [K_P]", keeping names from
                    // different custom fields apart.
                    for (int j = 0; j < PageSelectPropertyKlient_ViewModel.SlownikPW.Count; j++)
                    {
                        // The key is taken by position from a fresh key list on each pass, so the
                        // column order follows the dictionary's enumeration order.
                        string nazwa_pw = PageSelectPropertyKlient_ViewModel.SlownikPW.Select(x => x.Key).ToList()[j];
                        foreach (PropertyInfo prop in PageSelectPropertyKlient_ViewModel.SlownikPW[nazwa_pw].GetType().GetProperties())
                        {
                            string alias = string.Format(" as [{0}_{1}]", nazwa_pw, prop.Name);
                            string nazwaKolumny = string.Format("[{0}]", prop.GetValue(PageSelectPropertyKlient_ViewModel.SlownikPW[nazwa_pw], null));
                            if (!string.IsNullOrEmpty(nazwaKolumny.Replace("[", "").Replace("]", "")))
                            {
                                query += (i == 0) ? nazwaKolumny + alias : " , " + nazwaKolumny + alias;
                                i++;
                            }
                        }

                    }
                }

                DlaExcel pomocnicze = new DlaExcel();
                // Reads from the path stored in Settings, which the SciezkaDoPliku setter keeps
                // equal to the displayed path.
                TablicaDanych = pomocnicze.CzytajDane(pomocnicze.GetConnectionString(i_ImpKlExlNexo.Properties.Settings.Default.SciezkaDoPliku), query);
            }
            catch (Exception ex)
            {
                // The earlier table no longer matches the mapping, so it is dropped and not
                // imported.
                TablicaDanych = null;
                // Reports the error without rethrowing, so callers carry on as if the read
                // finished; TablicaDanych is left null for the preview and the import.
                MessageBox.Show("Błąd odczytu pliku Excel:\n\n" + ex.Message, "Błąd odczytu pliku Excel", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Command handler. A second click is refused while TrwaWczytywanie is true. The flag is set
        /// here before the import task starts, and FinishAction clears it.
        /// </summary>
        public async void FinishButton_Click(object obj)
        {
            // FinishAction catches its own exceptions, so this catch only guards the checks and
            // message boxes here.
            try
            {
                if (TrwaWczytywanie == false)
                {
                    // Only the nexo connection is checked here; no licence check is made before an
                    // import.
                    if (NexoHelperClass.Core.NexoHelperClass.CzySferaUruchomiona())
                    {
                        TrwaWczytywanie = true;
                        // Runs the import on a thread-pool thread, so the progress properties and
                        // message boxes inside FinishAction are driven from that thread.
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
        /// Imports the rows held in TablicaDanych. With no data read, the access to Tabela.Rows
        /// throws and ends in the outer error message, and the flag is still cleared at the end.
        /// </summary>
        private void FinishAction()
        {
            try
            {
                // Also set by FinishButton_Click, so that repeated clicks show the "in progress"
                // message. It is cleared at the end of the method, outside the try, so it is reset
                // after a failure too.
                TrwaWczytywanie = true;
                // Static counters that ZapiszKartoteke's side updates and this method only resets
                // here and reads for the final summary.
                OperacjeNexoKlient.iIlePominieto = 0;
                OperacjeNexoKlient.iIleWczytano = 0;
                logi = new List<string>();
                Models.BinClass pomocnicze = new Models.BinClass();
                // Takes the current table once at the start, so a re-read during the import does
                // not change which rows are written.
                DataTable Tabela = TablicaDanych;
                pomocnicze.DajWartosciObiektuJakoListaString(MappingColumns);
                ValueProgressBar = 0;
                Visibility2 = Visibility.Visible;

                // The demo licence caps the run at five rows: 120 rows give il = 5, and 3 rows
                // give il = 3.
                int il = i_ImpKlExlNexo.Properties.Settings.Default.CzyDemo ? Math.Min(5, Tabela.Rows.Count) : Tabela.Rows.Count;
                if (i_ImpKlExlNexo.Properties.Settings.Default.CzyDemo)
                {
                    MessageBox.Show("Wersja demo ograniczona do 5 wierszy", "Licencja demo", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                // Set after ValueProgressBar is reset, so the maximum check in that setter
                // compares against the new count from here on.
                MaxProgressBar = il;

                OperacjeNexoKlient.linia = 1;
                for (int i = 0; i < il; i++)
                {
                    try
                    {
                        string czy_wczytano = "";
                        // Shows the 1-based number of the row about to be written, e.g. the third
                        // of five rows shows "Wczytywanie 3 z 5".
                        StatusProgressBar = "Wczytywanie " + (ValueProgressBar + 1) + " z " + MaxProgressBar;

                        // The row goes to nexo with the Pomijaj flag; the out text is logged only
                        // if the call returns without throwing.
                        OperacjeNexoKlient.ZapiszKartoteke(Tabela.Rows[i], Pomijaj, out czy_wczytano);
                        ValueProgressBar = ValueProgressBar + 1;
                        logi.Add(czy_wczytano);
                    }
                    catch (Exception ex)
                    {

                        // A failed row adds no log entry but still advances the progress.
                        // Answering No continues with the next row; Yes resets the progress to 0
                        // and leaves the loop, and the summary below is still shown.
                        MessageBoxResult odp = MessageBox.Show("Bład podczas wczytywania danych\n\n" + ex.Message + "\n\nCzy zatrzymać wczytywanie?", "Błąd", MessageBoxButton.YesNo, MessageBoxImage.Error);
                        ValueProgressBar = ValueProgressBar + 1;
                        if (odp == MessageBoxResult.Yes)
                        {
                            ValueProgressBar = 0;
                            break;
                        }
                    }
                }
                // The summary comes from the static counters, so it counts what OperacjeNexoKlient
                // recorded, not the loop iterations.
                StatusProgressBar = "Wczytano: " + OperacjeNexoKlient.iIleWczytano.ToString() + " Pominięto: " + OperacjeNexoKlient.iIlePominieto.ToString();

            }
            catch (Exception ex)
            {
                MessageBox.Show("Błąd przy zapisywaniu danych do nexo\n" + ex.Message, "Bład ");
            }
            // Placed outside the try, so a new import is allowed again after success, a stopped
            // run or an unexpected error.
            TrwaWczytywanie = false;

        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Every caller here passes the property name as a literal, so the CallerMemberName default
        /// is not used; renaming a property means updating its literal too.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
