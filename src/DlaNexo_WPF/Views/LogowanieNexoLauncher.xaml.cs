using DlaNexo_WPF.ViewModels;
using Pomocne;
using System;
using System.Windows;
using System.Windows.Data;

namespace DlaNexo_WPF.Views
{
    /// <summary>
    /// Login to nexo. The SQL server, login and database are taken through
    /// ParametryPolaczeniaNexoSQLViewModel, the operator's name and password from this window.
    /// After a successful login DialogRes is true, Get_User holds the encrypted "id|name" of the
    /// operator and Get_Conn the encrypted SQL connection string.
    /// </summary>
    public partial class LogowanieNexoLauncher
    {
        private readonly ParametryPolaczeniaNexoSQLViewModel vm = new ParametryPolaczeniaNexoSQLViewModel();

        public bool DialogRes { get; private set; }
        public string Get_User { get; private set; }
        public string Get_Conn { get; private set; }

        public LogowanieNexoLauncher()
        {
            InitializeComponent();
            gridSql.DataContext = vm;
            SetBinding(CursorProperty, new Binding("Cursor") { Source = vm });
        }

        /// <summary>
        /// user is the saved operator as "id|name"; its name is filled in.
        /// </summary>
        public LogowanieNexoLauncher(string user) : this()
        {
            int i = (user ?? "").IndexOf('|');
            txtOperator.Text = i >= 0 ? user.Substring(i + 1) : "";
        }

        private void Autentykacja_Zmiana(object sender, RoutedEventArgs e)
        {
            // Checked/Unchecked come before the binding writes IsChecked back, so it is set here.
            vm.Autentykacja = chkAutentykacja.IsChecked == true;
            vm.AutentykacjaUstawCzyAktywna();
        }

        private void HasloSql_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // A PasswordBox cannot be bound.
            vm.UserSqlHaslo = pbHasloSql.Password;
        }

        // Click is raised before the button's command runs; the bubble is shown once the test has
        // set its message.
        private void TestSql_Click(object sender, RoutedEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() => vm.ShowSpeechBubbles(sender, "serwer")));
        }

        private void TestBaza_Click(object sender, RoutedEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() => vm.ShowSpeechBubbles(sender, "podmiot")));
        }

        private void Zaloguj_Click(object sender, RoutedEventArgs e)
        {
            if (NexoHelperClass.Core.NexoHelperClass.UruchomSfere(vm.SerwerSql, vm.BazaDanych, vm.Autentykacja, vm.UserSqlNazwa, vm.UserSqlHaslo, txtOperator.Text, pbHasloOperatora.Password))
            {
                var oper = NexoHelperClass.Core.NexoHelperClass.Sfera.Operator;
                Get_User = Szyfrowanie.Szyfrujv2(oper.Id + "|" + oper.Nazwa);
                Get_Conn = Szyfrowanie.Szyfrujv2(ZrobConnString());
                DialogRes = true;
                Close();
            }
            else
            {
                MessageBox.Show(this, "Nie udało się zalogować do nexo. Sprawdź serwer, bazę danych oraz nazwę i hasło operatora.",
                                "Logowanie do nexo", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void Anuluj_Click(object sender, RoutedEventArgs e)
        {
            DialogRes = false;
            Close();
        }

        /// <summary>
        /// The second ';' part is "Initial Catalog=database": the caller shows it as the database name.
        /// </summary>
        private string ZrobConnString()
        {
            string logowanie = vm.Autentykacja ? "Integrated Security=SSPI" : "User ID=" + vm.UserSqlNazwa + ";Password=" + vm.UserSqlHaslo;
            return "Data Source=" + vm.SerwerSql + ";Initial Catalog=" + vm.BazaDanych + ";" + logowanie;
        }
    }
}
