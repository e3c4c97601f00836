/*
 * Shows a DataTable's rows in a window's grid, bound through the table's default view.
 */
using System.Data;
using Telerik.Windows.Controls;

namespace i_ImpKlExlNexo.Views
{
    /// <summary>
    /// Interaction logic for PodgladMapowania.xaml
    /// </summary>
    public partial class PodgladMapowania : RadWindow
    {
        public PodgladMapowania(DataTable tabela)
        {
            InitializeComponent();
            // A null table leaves the grid with no items instead of throwing.
            dgDane.ItemsSource = tabela?.DefaultView;
        }
    }
}
