/*
 * A WPF view model for a dialog that edits and checks SQL Server connection settings. It can start
 * from a stored string, which goes through Szyfrowanie.Deszyfrujv2 and is parsed into bound
 * properties. It lists servers found on the network and fills BazyDanych with the online databases
 * on the chosen server that have a product row named "Nexo". It tests the server and the selected
 * database, and reports each result through a badge and a message text that ShowSpeechBubbles
 * shows in a callout. The same properties are later turned back into a connection string and
 * passed through Szyfrowanie.Szyfrujv2.
 */
using Pomocne;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Badge;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.ComponentModel;
using DlaNexo_WPF.ViewModels.Commands;

namespace DlaNexo_WPF.ViewModels
{
    public class ParametryPolaczeniaNexoSQLViewModel : INotifyPropertyChanged
    {
        private Cursor _cursor;
        /// <summary>
        /// Text for the server callout. TestSql and failed LoadDatabase runs write it, and
        /// ShowSpeechBubbles reads it. As a plain field it raises no change notification, so it is
        /// read again each time a callout opens.
        /// </summary>
        public string messageServer;
        /// <summary>
        /// Text for the database callout. Only TestDatabase writes it, and ShowSpeechBubbles reads
        /// it when its type is "podmiot".
        /// </summary>
        public string messagePodmiot;
        private bool _autentykacja;
        private bool _nazwaUseraSqlCzyAktywna;
        private bool _hasloUseraSqlCzyAktywne;
        private int _wybranyIndeksSerwera;
        private int _wybranyIndeksBazyDanych;
        private string _userSqlNazwa;
        private string _userSqlHaslo;
        private string _serwerSql;
        private string _bazaDanych;

        /// <summary>
        /// Starts at 0 in SetWindowProperties and becomes 20 once a server test or database load
        /// has given a result.
        /// </summary>
        private double _serverBadgeWysokosc;

        private double _podmiotBadgeWysokosc;

        private double _leftRadWindow;

        private double _topRadWindow;

        private double _widthRadWindow;

        private double _heightRadWindow;
        private BadgeType _serverBadgeType;
        private BadgeType _podmiotBadgeType;
        private bool _isEnabledAutentykacja;

        /// <summary>
        /// Backing stores for Serwery and BazyDanych. Both constructors create them before anything
        /// else adds to them.
        /// </summary>
        private ObservableCollection<string> _serwery { get; set; }
        private ObservableCollection<string> _bazyDanych { get; set; }

        public ObservableCollection<string> Serwery
        {
            get
            {
                return _serwery;
            }
            set
            {
                _serwery = value;
                OnPropertyChanged("Serwery");
            }
        }
        public ObservableCollection<string> BazyDanych
        {
            get
            {
                return _bazyDanych;
            }
            set
            {
                _bazyDanych = value;
                OnPropertyChanged("BazyDanych");
            }
        }
        /// <summary>
        /// True only while UstawKontrolkiSQL runs. LoadDatabase checks it and returns at once, so
        /// the lists filled by parsing are not cleared and reloaded halfway through.
        /// </summary>
        bool bLadowanie = false;

        public ParametryPolaczeniaNexoSQLViewModel()
        {
            SetWindowProperties();
            // Each command wraps one handler: server list, database list, server test, save and
            // database test.
            DBRefreshCommand = new RelayCommand(LoadServers);
            PodmiotyRefreshCommand = new RelayCommand(LoadDatabase);
            TestSqlCommand = new RelayCommand(TestSql);
            SaveCommand = new RelayCommand(Dialog);
            TestUserCommand = new RelayCommand(TestDatabase);

            Serwery = new ObservableCollection<string>();
            BazyDanych = new ObservableCollection<string>();

        }
        /// <summary>
        /// The lists must exist before UstawKontrolkiSQL runs, because parsing adds to them.
        /// Otherwise the first Add would throw, and the empty catch would drop the rest of the
        /// parse.
        /// </summary>
        public ParametryPolaczeniaNexoSQLViewModel(string sConnString)
        {
            SetWindowProperties();
            Serwery = new ObservableCollection<string>();
            BazyDanych = new ObservableCollection<string>();
            UstawKontrolkiSQL(Szyfrowanie.Deszyfrujv2(sConnString));
            DBRefreshCommand = new RelayCommand(LoadServers);
            PodmiotyRefreshCommand = new RelayCommand(LoadDatabase);
            TestSqlCommand = new RelayCommand(TestSql);
            SaveCommand = new RelayCommand(Dialog);
            TestUserCommand = new RelayCommand(TestDatabase);
        }
        public ICommand DBRefreshCommand { get; set; }
        public ICommand PodmiotyRefreshCommand { get; set; }
        public ICommand TestSqlCommand { get; set; }
        public ICommand TestUserCommand { get; set; }
        public ICommand SaveCommand { get; set; }
        /// <summary>
        /// Builds the plain string behind get_Connection. For Windows login with BazaDanych "X" and
        /// SerwerSql "Y" the result is "Integrated Security=SSPI;Persist Security
        /// Info=False;Initial Catalog=X;Data Source=Y". SQL login writes User ID and Password
        /// before the catalog instead. The keys are spelled exactly as UstawKontrolkiSQL matches
        /// them, so a string made here parses back into the same fields.
        /// </summary>
        private string ZrobConnStringNexo()
        {
            var sRet = "";

            if (Autentykacja)
            {
                sRet = string.Format("Integrated Security=SSPI;Persist Security Info=False;Initial Catalog={0};Data Source={1}",
                                     (!string.IsNullOrEmpty(BazaDanych) ? BazaDanych : ""),
                                      SerwerSql);
            }
            else
            {
                sRet = string.Format("Persist Security Info=True;User ID={0};Password={1};Initial Catalog={2};Data Source={3}",
                                        UserSqlNazwa, UserSqlHaslo,
                                        !string.IsNullOrEmpty(BazaDanych) ? BazaDanych : "",
                                        SerwerSql);
            }

            return sRet;
        }
        /// <summary>
        /// Differs from Get_Connection only in which builder it calls. The two builders produce the
        /// same text for the same state.
        /// </summary>
        public string get_Connection
        {
            get { return Szyfrowanie.Szyfrujv2(ZrobConnStringNexo()); }
        }
        /// <summary>
        /// The type string picks the text: "podmiot" gives messagePodmiot, "serwer" gives
        /// messageServer, and any other value gives empty content. The callout opens above the
        /// sender with a single bounce, taking 0.55 to show and 0.3 to close.
        /// </summary>
        public void ShowSpeechBubbles(object sender, string type)
        {
            RadCallout radCallout = new RadCallout();
            radCallout.Background = Brushes.Gray;
            radCallout.Content = type == "podmiot" ? messagePodmiot : type == "serwer" ? messageServer : "";
            radCallout.CalloutType = CalloutType.Rectangle;
            radCallout.ArrowType = CalloutArrowType.Triangle;
            CalloutPopupSettings settings = new CalloutPopupSettings();
            settings.Placement = PlacementMode.Top;
            settings.ShowAnimationDuration = 0.55;
            BounceEase bounce = new BounceEase();
            bounce.EasingMode = EasingMode.EaseOut;
            bounce.Bounces = 1;
            bounce.Bounciness = 1;
            settings.ShowAnimationEasing = bounce;
            CircleEase circleEase = new CircleEase();
            circleEase.EasingMode = EasingMode.EaseOut;
            settings.CloseAnimationEasing = circleEase;
            settings.CloseAnimationDuration = 0.3;
            settings.ShowAnimationType = CalloutAnimation.FadeAndScale;
            settings.CloseAnimationType = CalloutAnimation.FadeAndScale;
            CalloutPopupService.Show(radCallout, sender as FrameworkElement, settings);

        }
        /// <summary>
        /// The Autentykacja setter updates only IsEnabledAutentykacja. Calling this afterwards
        /// enables the user name and password fields just for SQL login.
        /// </summary>
        public void AutentykacjaUstawCzyAktywna()
        {
            bool b = !Autentykacja;
            NazwaUseraSqlCzyAktywna = b;
            HasloUseraSqlCzyAktywne = b;
        }
        public string Get_Connection
        {
            get { return Szyfrowanie.Szyfrujv2(ZrobConnStringDB()); }
        }
        /// <summary>
        /// BazaDanych goes in unchanged; string.Format writes null as an empty catalog, just as the
        /// Nexo variant does.
        /// </summary>
        private string ZrobConnStringDB()
        {
            var sRet = "";

            if (Autentykacja)
            {
                sRet = string.Format("Integrated Security=SSPI;Persist Security Info=False;Initial Catalog={0};Data Source={1}",
                                     BazaDanych,
                                      SerwerSql);
            }
            else
            {
                sRet = string.Format("Persist Security Info=True;User ID={0};Password={1};Initial Catalog={2};Data Source={3}",
                                        UserSqlNazwa, UserSqlHaslo,
                                        BazaDanych,
                                        SerwerSql);
            }

            return sRet;
        }
        private void Dialog(object obj)
        {
        }
        /// <summary>
        /// Parses a decoded connection string into the bound properties. For example, "Integrated
        /// Security=SSPI;Initial Catalog=X;Data Source=Y" gives Windows login, BazyDanych = [X],
        /// Serwery = [Y] and SerwerSql = Y. Each part is split at its first '='.
        /// </summary>
        public void UstawKontrolkiSQL(string sConnString)
        {
            try
            {
                // Set before any property changes, so that a LoadDatabase call made in the
                // meantime does nothing.
                bLadowanie = true;
                string[] str = sConnString.Split(';');

                foreach (string item in str)
                {
                    // Keys are matched as case-sensitive substrings anywhere in the part, in this
                    // order. "Persist Security Info=..." matches none of them and is skipped.
                    // Lower-case keys such as "user id" would also be skipped.
                    if (item.IndexOf("Password", 0)>-1)
                    {
                        UserSqlHaslo= item.Substring(item.IndexOf("=", 0) + 1);
                    }else if (item.IndexOf("Integrated Security", 0) > -1)
                    {
                        // Any non-empty value, SSPI or anything else, selects Windows login. Only
                        // an empty value such as "Integrated Security=" clears it, together with
                        // the stored user name and password. With no Integrated Security part at
                        // all, Autentykacja stays false from SetWindowProperties.
                        if(item.Substring(item.IndexOf("=", 0)+1).Length > 0)
                        {
                            Autentykacja = true;
                        }
                        else
                        {
                            Autentykacja = false;
                            // A User ID or Password part that comes later in the string sets these
                            // again.
                            UserSqlNazwa = "";UserSqlHaslo = "";
                        }
                        NazwaUseraSqlCzyAktywna = !Autentykacja;
                        HasloUseraSqlCzyAktywne = !Autentykacja;
                    }else if (item.IndexOf("User ID", 0) > -1)
                    {
                        UserSqlNazwa = item.Substring(item.IndexOf("=", 0) + 1);
                    }else if (item.IndexOf("Initial Catalog", 0) > -1)
                    {
                        // The name goes into the list and is also selected, so index 0 set in
                        // finally points at it.
                        BazyDanych.Add(item.Substring(item.IndexOf("=", 0) + 1));
                        BazaDanych = item.Substring(item.IndexOf("=", 0) + 1);
                    }else if (item.IndexOf("Data Source", 0) > -1)
                    {
                        // As with the catalog, the one parsed server becomes the only list entry
                        // and the selection.
                        SerwerSql = item.Substring(item.IndexOf("=", 0) + 1);
                        Serwery.Add(SerwerSql);
                    }

                }
            }
            catch
            {

            }
            finally
            {
                // Runs even after a failed parse. Index 0 matches the single entry that parsing
                // adds, and clearing bLadowanie here lets later LoadDatabase calls work again.
                WybranyIndeksSerwera = 0;
                WybranyIndeksBazyDanych = 0;
                bLadowanie = false;
            }
        }
        /// <summary>
        /// Resets to SQL login with both user fields enabled and both badges Pending at 0. Because
        /// Autentykacja becomes false, IsEnabledAutentykacja becomes true.
        /// </summary>
        public void SetWindowProperties()
        {
            ServerBadgeType = BadgeType.Pending;
            PodmiotBadgeType = BadgeType.Pending;
            ServerBadgeWysokosc = 0;
            PodmiotBadgeWysokosc = 0;
            Autentykacja = false;
            NazwaUseraSqlCzyAktywna = true;
            HasloUseraSqlCzyAktywne = true;
        }

        /// <summary>
        /// Tests the server alone by passing an empty catalog. On success it refreshes the database
        /// list. If that load fails, its catch sets the server badge to Invalid and replaces
        /// messageServer, so the Valid result set here does not last.
        /// </summary>
        private void TestSql(object obj)
        {
            Cursor = Cursors.Wait;

            try
            {
                using (SqlConnection sql = new SqlConnection())
                {
                    sql.ConnectionString = ZrobDBConnString("");
                    // Open throws when the server cannot be reached, which jumps to the catch
                    // before any Valid state is set.
                    sql.Open();
                    ServerBadgeWysokosc = 20;
                    ServerBadgeType = BadgeType.Valid;
                    messageServer = "Nawiązano połączenie z bazą SQL";

                    sql.Close();
                    LoadDatabase(null);
                }
            }
            catch (Exception ex)
            {
                ServerBadgeWysokosc = 20;
                ServerBadgeType = BadgeType.Invalid;
                messageServer = "Brak połączenia! " + ex.Message;
            }

            Cursor = Cursors.Arrow;
        }
        /// <summary>
        /// Tests the selected database with the current login. Success marks the database badge
        /// Valid and reloads the list; failure marks it Invalid with the exception text.
        /// </summary>
        private void TestDatabase(object obj)
        {
            Cursor = Cursors.Wait;

            try
            {
                using (SqlConnection sql = new SqlConnection())
                {
                    sql.ConnectionString = ZrobDBConnString(BazaDanych);
                    sql.Open();
                    PodmiotBadgeWysokosc = 20;
                    PodmiotBadgeType = BadgeType.Valid;
                    messagePodmiot = "Połączenie do bazy danych serwera SQL zakończone sukcesem!";
                    sql.Close();
                    // LoadDatabase resets the selection to 0 whenever it finds databases. The old
                    // index is restored by position, not by name: for example, 2 stays 2 after the
                    // reload.
                    int i=WybranyIndeksBazyDanych;
                    LoadDatabase(null);
                    WybranyIndeksBazyDanych = i;
                }
            }
            catch (Exception ex)
            {
                PodmiotBadgeWysokosc = 20;
                PodmiotBadgeType = BadgeType.Invalid;
                messagePodmiot = "Błąd połączenia ..." + ex.Message;
            }

            Cursor = Cursors.Arrow;
        }
        /// <summary>
        /// Clears BazyDanych and reads every ONLINE database from master.dbo.sysdatabases. Each
        /// database is checked on a second connection, because the outer reader keeps
        /// dataConnection busy. A name is added for each InsLauncher.InstalledProducts row whose
        /// Name is "Nexo", so two such rows add it twice. A missing table or a null Name throws
        /// inside the inner try and skips that database. An Open failure sits outside the inner
        /// try, so it ends the whole scan through the outer catch.
        /// </summary>
        public void LoadDatabase(object obj)
        {
            if (!bLadowanie)
            {
                Cursor = Cursors.Wait;
                try
                {
                    BazyDanych.Clear();

                    using (SqlConnection dataConnection = new SqlConnection(ZrobDBConnString("")))
                    {
                        dataConnection.Open();
                        using (SqlCommand sqlCommand = new SqlCommand("SELECT name FROM master.dbo.sysdatabases WHERE databasepropertyex( name, 'status' ) = 'ONLINE'", dataConnection))
                        {
                            using (SqlDataReader sqlDataReader = sqlCommand.ExecuteReader())
                            {
                                while (sqlDataReader.Read())
                                {
                                    string name = sqlDataReader["name"].ToString();
                                    using (SqlConnection sqlConnection = new SqlConnection(ZrobTestConnString(name)))
                                    {
                                        sqlConnection.Open();
                                        try
                                        {
                                            using (SqlCommand productsCommand = new SqlCommand("SELECT Name, VersionMajor, VersionMinor, VersionBuild, VersionRevision FROM InsLauncher.InstalledProducts", sqlConnection))
                                            {
                                                using (SqlDataReader productsReader = productsCommand.ExecuteReader())
                                                {
                                                    while (productsReader.Read())
                                                    {
                                                        if ((string)productsReader["Name"] == "Nexo")
                                                        {
                                                            BazyDanych.Add(name);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
                catch (Exception ex)
                {
                    // Any failure here is shown on the server badge, not the database badge. Names
                    // added before the failure stay in the list.
                    ServerBadgeWysokosc = 20;
                    ServerBadgeType = BadgeType.Invalid;
                    messageServer = "Brak połączenia! " + ex.Message;
                }
                finally
                {
                    // The selection moves to the first entry only if something was found. An empty
                    // result leaves the index as it was.
                    if(BazyDanych.Count>0)
                        WybranyIndeksBazyDanych = 0;
                }
                Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Same shape as ZrobConnStringDB, but with the catalog given by the caller. TestSql and
        /// LoadDatabase pass an empty name to reach the server without choosing a database.
        /// </summary>
        private string ZrobDBConnString(string strDatabase)
        {
            var sRet = "";

            if (Autentykacja)
            {
                sRet = string.Format("Integrated Security=SSPI;Persist Security Info=False;Initial Catalog={0};Data Source={1}",
                                     strDatabase,
                                      SerwerSql);
            }
            else
            {
                sRet = string.Format("Persist Security Info=True;User ID={0};Password={1};Initial Catalog={2};Data Source={3}",
                                        UserSqlNazwa, UserSqlHaslo,
                                        strDatabase,
                                        SerwerSql);
            }

            return sRet;
        }
        /// <summary>
        /// Used for the per-database check in LoadDatabase. The Windows variant writes Integrated
        /// Security=True without Persist Security Info and trims SerwerSql; the SQL login variant
        /// uses the server name untrimmed.
        /// </summary>
        private string ZrobTestConnString(string strDatabase)
        {
            var sRet = "";

            if (Autentykacja)
            {
                sRet = string.Format("Integrated Security=True;Initial Catalog={0};Data Source={1}",
                                     strDatabase,
                                      SerwerSql.Trim());
            }
            else
            {
                sRet = string.Format("Persist Security Info=True;User ID={0};Password={1};Initial Catalog={2};Data Source={3}",
                                        UserSqlNazwa, UserSqlHaslo,
                                        strDatabase,
                                        SerwerSql);
            }

            return sRet;
        }
        /// <summary>
        /// Replaces the server list with the instances reported by SqlDataSourceEnumerator and
        /// empties the database list. An exception is swallowed, which keeps whatever entries were
        /// added before it. The cursor returns to Arrow in finally either way.
        /// </summary>
        private void LoadServers(object obj)
        {
            try
            {
                Cursor = Cursors.Wait;
                Serwery.Clear();
                BazyDanych.Clear();
                DataTable dTable = SqlDataSourceEnumerator.Instance.GetDataSources();

                for (int i = 0; i < dTable.Rows.Count; i++)
                {
                    DataRow dr = dTable.Rows[i];
                    // Entries take the form server\instance, for example HOST and SQLEXPRESS give
                    // "HOST\SQLEXPRESS". A default instance has no instance name and is just "HOST".
                    string instancja = dTable.Rows[i]["InstanceName"]?.ToString();
                    // A DBNull InstanceName becomes an empty string through ToString, so the
                    // IsNullOrEmpty check treats it like a default instance.
                    Serwery.Add(dTable.Rows[i]["ServerName"]?.ToString() + (string.IsNullOrEmpty(instancja) ? "" : "\\" + instancja));
                }
                WybranyIndeksSerwera = 0;

            }
            catch (Exception)
            {

            }
            finally
            {
                Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Keeps IsEnabledAutentykacja as its inverse on every set. The user name and password
        /// flags change only through AutentykacjaUstawCzyAktywna, UstawKontrolkiSQL or
        /// SetWindowProperties.
        /// </summary>
        public bool Autentykacja
        {
            get
            {
                return _autentykacja;
            }
            set
            {
                _autentykacja = value;
                IsEnabledAutentykacja = !value;
                OnPropertyChanged("Autentykacja");
            }
        }
        public bool NazwaUseraSqlCzyAktywna
        {
            get
            {
                return _nazwaUseraSqlCzyAktywna;
            }
            set
            {
                _nazwaUseraSqlCzyAktywna = value;
                OnPropertyChanged("NazwaUseraSqlCzyAktywna");
            }
        }
        public bool HasloUseraSqlCzyAktywne
        {
            get
            {
                return _hasloUseraSqlCzyAktywne;
            }
            set
            {
                _hasloUseraSqlCzyAktywne = value;
                OnPropertyChanged("HasloUseraSqlCzyAktywne");
            }
        }
        /// <summary>
        /// Stored as given without checking it against Serwery.Count. UstawKontrolkiSQL and
        /// LoadServers set it to 0.
        /// </summary>
        public int WybranyIndeksSerwera
        {
            get { return _wybranyIndeksSerwera; }
            set
            {
                _wybranyIndeksSerwera = value;
                OnPropertyChanged("WybranyIndeksSerwera");
            }
        }
        /// <summary>
        /// UstawKontrolkiSQL, LoadDatabase and TestDatabase write it. TestDatabase puts back the
        /// value it read before reloading.
        /// </summary>
        public int WybranyIndeksBazyDanych
        {
            get { return _wybranyIndeksBazyDanych; }
            set
            {
                _wybranyIndeksBazyDanych = value;
                OnPropertyChanged("WybranyIndeksBazyDanych");
            }
        }
        public string UserSqlNazwa
        {
            get { return _userSqlNazwa; }
            set
            {
                _userSqlNazwa = value;
                OnPropertyChanged("UserSqlNazwa");
            }
        }
        public string UserSqlHaslo
        {
            get { return _userSqlHaslo; }
            set
            {
                _userSqlHaslo = value;
                OnPropertyChanged("UserSqlHaslo");
            }
        }
        public string SerwerSql
        {
            get { return _serwerSql; }
            set
            {
                _serwerSql = value;
                OnPropertyChanged("SerwerSql");
            }
        }
        public string BazaDanych
        {
            get { return _bazaDanych; }
            set
            {
                _bazaDanych = value;
                OnPropertyChanged("BazaDanych");
            }
        }

        /// <summary>
        /// Holds 0 or 20. TestSql and failed LoadDatabase runs set it to 20.
        /// </summary>
        public double ServerBadgeWysokosc
        {
            get
            {
                return _serverBadgeWysokosc;
            }
            set
            {
                _serverBadgeWysokosc = value;
                OnPropertyChanged("ServerBadgeWysokosc");
            }
        }

        /// <summary>
        /// Holds 0 or 20. Only TestDatabase sets it to 20.
        /// </summary>
        public double PodmiotBadgeWysokosc
        {
            get
            {
                return _podmiotBadgeWysokosc;
            }
            set
            {
                _podmiotBadgeWysokosc = value;
                OnPropertyChanged("PodmiotBadgeWysokosc");
            }
        }

        /// <summary>
        /// Bindable position and size for the dialog window. This class only stores these four
        /// values and reports their changes.
        /// </summary>
        public double LeftRadWindow
        {
            get
            {
                return _leftRadWindow;
            }
            set
            {
                _leftRadWindow = value;
                OnPropertyChanged("LeftRadWindow");
            }
        }

        public double TopRadWindow
        {
            get
            {
                return _topRadWindow;
            }
            set
            {
                _topRadWindow = value;
                OnPropertyChanged("TopRadWindow");
            }
        }

        public double WidthRadWindow
        {
            get
            {
                return _widthRadWindow;
            }
            set
            {
                _widthRadWindow = value;
                OnPropertyChanged("WidthRadWindow");
            }
        }

        public double HeightRadWindow
        {
            get
            {
                return _heightRadWindow;
            }
            set
            {
                _heightRadWindow = value;
                OnPropertyChanged("HeightRadWindow");
            }
        }

        /// <summary>
        /// Moves from Pending to Valid or Invalid through TestSql, and to Invalid through a failed
        /// LoadDatabase.
        /// </summary>
        public BadgeType ServerBadgeType
        {
            get
            {
                return _serverBadgeType;
            }
            set
            {
                _serverBadgeType = value;
                OnPropertyChanged("ServerBadgeType");
            }
        }

        /// <summary>
        /// Moves from Pending only through TestDatabase.
        /// </summary>
        public BadgeType PodmiotBadgeType
        {
            get
            {
                return _podmiotBadgeType;
            }
            set
            {
                _podmiotBadgeType = value;
                OnPropertyChanged("PodmiotBadgeType");
            }
        }

        /// <summary>
        /// Set to Wait before each test or load and back to Arrow after it. The work in between
        /// runs synchronously within the same call.
        /// </summary>
        public Cursor Cursor
        {
            get
            {
                return _cursor;
            }
            set
            {
                _cursor = value;
                OnPropertyChanged("Cursor");
            }
        }

        /// <summary>
        /// Written only by the Autentykacja setter, always as its inverse.
        /// </summary>
        public bool IsEnabledAutentykacja
        {
            get
            {
                return _isEnabledAutentykacja;
            }
            set
            {
                _isEnabledAutentykacja = value;
                OnPropertyChanged("IsEnabledAutentykacja");
            }

        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Every setter passes its name explicitly; CallerMemberName fills it in only when the
        /// argument is left out. With no subscribers, the null-conditional call does nothing.
        /// </summary>
        private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyname = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyname));
        }
    }
}
