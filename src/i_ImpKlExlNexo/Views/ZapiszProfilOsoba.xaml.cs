/*
 * Same dialog pattern for PropertyClassOsoba: the constructor creates the XAML elements first,
 * then builds the view model and makes it the DataContext.
 */
using i_ImpKlExlNexo.Models;
using i_ImpKlExlNexo.ViewModel;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace i_ImpKlExlNexo.Views
{
    /// <summary>
    /// Interaction logic for ZapiszProfilOsoba.xaml
    /// </summary>
    public partial class ZapiszProfilOsoba : RadWindow
    {
        ZapiszProfilOsoba_ViewModel zp;
        public ZapiszProfilOsoba(PropertyClassOsoba PC, string typ)
        {
            InitializeComponent();

            // The view model gets the window's Close method as its only way to end the dialog.
            zp = new ZapiszProfilOsoba_ViewModel(PC, this.Close, typ);
            this.DataContext = zp;
        }
    }
}
