using i_ImpKlExlNexo.ViewModel;
using System.Windows;
using Telerik.Windows.Controls;

namespace i_ImpKlExlNexo.Views
{
    /// <summary>
    /// Interaction logic for UstawZaawansowanePolaWlasneOsoba.xaml
    /// </summary>
    public partial class UstawZaawansowanePolaWlasneOsoba : RadWindow
    {
        private readonly UstawZaawansowanePolaWlasneOsoba_ViewModel vm;

        public UstawZaawansowanePolaWlasneOsoba()
        {
            InitializeComponent();
            vm = new UstawZaawansowanePolaWlasneOsoba_ViewModel(ref radTabControl);
            this.DataContext = vm;
        }

        private void btnZapisz_Click(object sender, RoutedEventArgs e)
        {
            vm.btnZapisz_Click();
            // SlPW stays null when nothing could be saved; the values kept so far are not dropped.
            if (vm.SlPW != null)
            {
                PageSelectPropertyOsoba_ViewModel.SlownikPW = vm.SlPW;
            }
            this.Close();
        }
    }
}
