/*
 * Main window that applies the saved theme and puts the file-choice page in its frame. After
 * loading, it runs a login step on a worker thread that hands the work back to the UI thread. When
 * the program is started with a particular command-line switch, that step shows the login dialog
 * and saves the returned user and connection to settings. It then writes both into the view
 * model's status and prepares database objects through UtworzProcedury. Failures on this path are
 * shown as alerts instead of propagating.
 */
using DlaNexo_WPF.Views;
using i_ImpKlExlNexo.ViewModel;
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;

namespace i_ImpKlExlNexo
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : RadWindow
    {
        /// <summary>
        /// Bound as DataContext; RunLog later writes the status text and the decrypted connection
        /// string into it.
        /// </summary>
        MainWindow_ViewModel mw_VM;
        Views.PageChooseFileExcel stronaWyboruPliku;
        public MainWindow()
        {
            // Set before InitializeComponent so the Telerik controls built from XAML start with
            // the saved theme.
            Telerik.Windows.Controls.StyleManager.ApplicationTheme = Properties.Settings.Default.Thema;
            InitializeComponent();

            mw_VM = new ViewModel.MainWindow_ViewModel();
            this.DataContext = mw_VM;
            stronaWyboruPliku = new Views.PageChooseFileExcel();
            // frame is declared in XAML, so this assignment must come after InitializeComponent.
            frame.Content = stronaWyboruPliku;
        }
        private void radWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The RadWindow sits inside a host WPF Window; only that host, when found, gets the
            // taskbar entry and the converted icon.
            var window = (sender as RadWindow).ParentOfType<Window>();
            if (window != null)
            {
                window.ShowInTaskbar = true;
                window.Icon = ConvertToImageSource(Properties.Resources.welrobex);
            }

            //Reszta
            radWindow.Icon = new Image
            {
                Source = new BitmapImage(
                new Uri("pack://application:,,,/Obrazy/welrobex.ico"))
            };

            // Nothing awaits this task, so RunLog handles its own exceptions and reports them
            // itself.
            Task.Run(() => RunLog());
        }

        public void RunLog()
        {
            try
            {
                //Przed wywołaniem widmodle logowania lekka pauza aby cały program mógł się wczytać.
                Thread.Sleep(500);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    string pName = "/UruchomionePrzezInsLauncher";
                    // The switch is matched ignoring case; without it no login window is shown and
                    // the status text stays unchanged.
                    if (Environment.GetCommandLineArgs().Any(a => String.Compare(a, pName, true) == 0))
                    {
                        // A stored sUser is decrypted and passed in to prefill the dialog; when
                        // none is stored, the parameterless constructor is used.
                        DlaNexo_WPF.Views.LogowanieNexoLauncher w = string.IsNullOrEmpty(Properties.Settings.Default.sUser) ? new DlaNexo_WPF.Views.LogowanieNexoLauncher() : new DlaNexo_WPF.Views.LogowanieNexoLauncher(Pomocne.Szyfrowanie.Deszyfrujv2(Properties.Settings.Default.sUser));
                        //Log u użytkownika
                        if (!string.IsNullOrEmpty(Properties.Settings.Default.sConn))
                        {
                            try
                            {
                                string[] parametry = Pomocne.Szyfrowanie.Deszyfrujv2(Properties.Settings.Default.sConn).Split(';');
                                // For a decrypted string "A=x;B=y" this takes "B=y" and shows "y";
                                // any failure only leaves the default header.
                                w.Header = "Logowanie do " + (parametry[1].Split('=')[1]); //Nazwa_Bazy
                            }
                            catch (Exception) { }
                        }
                        //Okno logowania
                        w.ShowDialog();

                        //Logowanie
                        if (w.DialogRes)
                        {
                            this.menuPolacz.Visibility = Visibility.Visible;
                            this.menuPolaczenie.Visibility = Visibility.Collapsed;

                            // Both values are stored exactly as the dialog returns them, which is
                            // the form the next start decrypts above.
                            Properties.Settings.Default.sUser = w.Get_User;
                            Properties.Settings.Default.sConn = w.Get_Conn;
                            Properties.Settings.Default.Save();

                            // A decrypted value with fewer than two parts makes the indexing below
                            // throw, and the outer catch turns that into an alert.
                            string[] parametry = Pomocne.Szyfrowanie.Deszyfrujv2(w.Get_Conn).Split(';');
                            string[] uzytkownik = Pomocne.Szyfrowanie.Deszyfrujv2(w.Get_User).Split('|');

                            // uzytkownik[1] is the second '|'-separated field of the decrypted
                            // user value.
                            mw_VM.lblStatus = "Połączono do bazy: " + parametry[1].Split('=')[1] + " | Zalogowano użytkownika: " + uzytkownik[1];

                            mw_VM.sConStr = Pomocne.Szyfrowanie.Deszyfrujv2(w.Get_Conn);
                            // This runs on the UI thread inside the Dispatcher call, so its own
                            // alert needs no further marshalling.
                            UtworzProcedury(mw_VM.sConStr);
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                // RunLog runs on a worker thread, so the alert is shown through the UI thread too.
                Application.Current.Dispatcher.Invoke(() => RadWindow.Alert(new DialogParameters() { Content = "Błąd podczas uruchamiana aplikacji. " + ex.Message, Header = "Błąd" }));
            }
        }

        /// <summary>
        /// Creates the profile table and the four procedures that the profile view models call,
        /// where they do not exist yet.
        /// </summary>
        private static void UtworzProcedury(string polaczenie)
        {
            try
            {
                using (SqlConnection con = new SqlConnection(polaczenie))
                {
                    con.Open();
                    // The scripts run in this order on one open connection; the first one that
                    // fails skips the rest and ends in the alert.
                    foreach (string skrypt in new[] { Properties.Resources._Zapisz_Parametr_, Properties.Resources._Pobierz_Parametr_, Properties.Resources._Usun_Parametr_, Properties.Resources._Pobierz_Liste_Parametrow_ })
                    {
                        using (SqlCommand cmd = new SqlCommand(skrypt, con))
                        {
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                RadWindow.Alert(new DialogParameters() { Content = "Nie udało się przygotować zapisu profili. " + ex.Message, Header = "Błąd" });
            }
        }

        /// <summary>
        /// Returns null when the conversion fails for any reason, including a null icon, so callers
        /// never get an exception.
        /// </summary>
        public static ImageSource ConvertToImageSource(System.Drawing.Icon icon)
        {
            ImageSource converted = null;

            try
            {
                // The bitmap and its GDI handle are released once the image has been copied.
                using (System.Drawing.Bitmap bitmap = icon.ToBitmap())
                {
                    IntPtr hBitmap = bitmap.GetHbitmap();
                    try
                    {
                        converted = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                            hBitmap,
                            IntPtr.Zero,
                            Int32Rect.Empty,
                            BitmapSizeOptions.FromEmptyOptions());
                    }
                    finally { DeleteObject(hBitmap); }
                }
            }
            catch { }

            return converted;
        }

        /// <summary>
        /// Frees the GDI bitmap handle that GetHbitmap allocates.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);
    }
}
