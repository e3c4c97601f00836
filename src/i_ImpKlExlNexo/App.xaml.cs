/*
 * Starts the application by creating the main window in code and showing it when startup runs.
 */
using System.Windows;

namespace i_ImpKlExlNexo
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            MainWindow okno = new MainWindow();
            okno.Show();
        }
    }
}
