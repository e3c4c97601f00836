/*
 * Shows the text passed to its constructor in the txtBl element, set once right after the XAML is
 * built.
 */
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace i_ImpKlExlNexo.Views
{
    /// <summary>
    /// Interaction logic for Logi.xaml
    /// </summary>
    public partial class Logi
    {
        public Logi(string text)
        {
            InitializeComponent();
            txtBl.Text = text;
        }
    }
}
