/*
 * Dialog window that wraps a PropertyClassKlient object and the typ string in a view model and
 * binds its XAML to it.
 */
using i_ImpKlExlNexo.Models;
using i_ImpKlExlNexo.ViewModel;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;


namespace i_ImpKlExlNexo.Views
{
    /// <summary>
    /// Interaction logic for ZapiszProfilKlient.xaml
    /// </summary>
    public partial class ZapiszProfilKlient : RadWindow
    {
        ZapiszProfilKlient_ViewModel zp;
        public ZapiszProfilKlient(PropertyClassKlient PC, string typ)
        {
            InitializeComponent();

            // Passing Close as a delegate lets the view model shut this window without holding a
            // reference to it.
            zp = new ZapiszProfilKlient_ViewModel(PC, this.Close, typ);
            this.DataContext = zp;
        }

    }
}
