using i_ImpKlExlNexo.ViewModel;
using System.Windows;
using Telerik.Windows.Controls;

namespace i_ImpKlExlNexo.Views
{
    /// <summary>
    /// Interaction logic for UstawZaawansowanePolaWlasneKlient.xaml
    /// </summary>
    public partial class UstawZaawansowanePolaWlasneKlient : RadWindow
    {
        private readonly UstawZaawansowanePolaWlasneKlient_ViewModel vm;

        public UstawZaawansowanePolaWlasneKlient()
        {
            InitializeComponent();
            vm = new UstawZaawansowanePolaWlasneKlient_ViewModel(ref radTabControl);
            this.DataContext = vm;
        }

        private void btnZapisz_Click(object sender, RoutedEventArgs e)
        {
            vm.btnZapisz_Click();
            // SlPW stays null when nothing could be saved; the values kept so far are not dropped.
            if (vm.SlPW != null)
            {
                PageSelectPropertyKlient_ViewModel.SlownikPW = vm.SlPW;
            }
            this.Close();
        }
    }
}
