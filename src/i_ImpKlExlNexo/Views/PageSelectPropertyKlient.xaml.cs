/*
 * Wizard page whose two constructors differ only in what they give the view model: a file path or
 * a saved ProfilClassKlient. Both pass the page's radPropertyGrid and a callback into FinishClick,
 * which in turn calls the view model's FinishClick.
 */
using i_ImpKlExlNexo.Models;
using i_ImpKlExlNexo.ViewModel;
using InsERT.Moria.Klienci;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace i_ImpKlExlNexo.Views
{
    /// <summary>
    /// Interaction logic for PageSelectPropertyKlient.xaml
    /// </summary>
    public partial class PageSelectPropertyKlient : WizardPage
    {
        PageSelectPropertyKlient_ViewModel psp;
        public PageSelectPropertyKlient(string filepath, ref RadWizard rw)
        {
            InitializeComponent();

            // The lambda lets the view model trigger FinishClick through the page; radPropertyGrid
            // exists only after InitializeComponent.
            psp = new PageSelectPropertyKlient_ViewModel(filepath, ref radPropertyGrid, () => FinishClick());
            this.DataContext = psp;
        }
        public PageSelectPropertyKlient(ProfilClassKlient PC, ref RadWizard rw)
        {
            InitializeComponent();

            psp = new PageSelectPropertyKlient_ViewModel(PC, ref radPropertyGrid, () => FinishClick());
            this.DataContext = psp;
        }
        /// <summary>
        /// Forwards directly to the view model, so calling it from outside or through the callback
        /// gives the same result.
        /// </summary>
        public void FinishClick()
        {
            psp.FinishClick();
        }

        /// <summary>
        /// Opens UstawZaawansowanePolaWlasneKlient modally, owned by the window holding this page,
        /// and waits until it closes.
        /// </summary>
        private void radPolaWlasne_Click(object sender, RoutedEventArgs e)
        {
            UstawZaawansowanePolaWlasneKlient okno = new UstawZaawansowanePolaWlasneKlient();
            okno.Owner = Window.GetWindow(this);
            okno.ShowDialog();
        }
    }
}
