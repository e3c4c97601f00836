using i_ImpKlExlNexo.ViewModel;
using Telerik.Windows.Controls;

namespace i_ImpKlExlNexo.Views
{
    /// <summary>
    /// Interaction logic for ZaladujProfilOsoba.xaml
    /// </summary>
    public partial class ZaladujProfilOsoba : RadWindow
    {
        private readonly ZaladujProfilOsoba_ViewModel vm;

        public ZaladujProfilOsoba()
        {
            InitializeComponent();
            vm = new ZaladujProfilOsoba_ViewModel(Zamknij);
            this.DataContext = vm;
        }

        /// <summary>
        /// Empty unless the window was closed by choosing a profile.
        /// </summary>
        public string NazwaProfilu { get; private set; } = "";

        private void Zamknij()
        {
            NazwaProfilu = vm.WybranyProfil ?? "";
            this.Close();
        }
    }
}
