using i_ImpKlExlNexo.ViewModel;
using Telerik.Windows.Controls;

namespace i_ImpKlExlNexo.Views
{
    /// <summary>
    /// Interaction logic for ZaladujProfilKlient.xaml
    /// </summary>
    public partial class ZaladujProfilKlient : RadWindow
    {
        private readonly ZaladujProfilKlient_ViewModel vm;

        public ZaladujProfilKlient()
        {
            InitializeComponent();
            vm = new ZaladujProfilKlient_ViewModel(Zamknij);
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
