/*
 * Wizard page whose two constructors differ only in what they give the view model: a file path or
 * a saved ProfilClassOsoba. Both pass the page's radPropertyGrid and a callback into FinishClick,
 * which in turn calls the view model's FinishClick.
 */
using i_ImpKlExlNexo.Models;
using InsERT.Moria.Klienci;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using i_ImpKlExlNexo.ViewModel;

namespace i_ImpKlExlNexo.Views
{
    /// <summary>
    /// Interaction logic for PageSelectPropertyOsoba.xaml
    /// </summary>
    public partial class PageSelectPropertyOsoba : WizardPage
    {
        PageSelectPropertyOsoba_ViewModel psp;
        public PageSelectPropertyOsoba(string filepath, ref RadWizard rw)
        {
            InitializeComponent();

            // The lambda lets the view model trigger FinishClick through the page; radPropertyGrid
            // exists only after InitializeComponent.
            psp = new PageSelectPropertyOsoba_ViewModel(filepath, ref radPropertyGrid, () => FinishClick());
            this.DataContext = psp;
        }
        public PageSelectPropertyOsoba(ProfilClassOsoba PC, ref RadWizard rw)
        {
            InitializeComponent();

            psp = new PageSelectPropertyOsoba_ViewModel(PC, ref radPropertyGrid, () => FinishClick());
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
        /// Opens UstawZaawansowanePolaWlasneOsoba modally, owned by the window holding this page,
        /// and waits until it closes.
        /// </summary>
        private void radPolaWlasne_Click(object sender, RoutedEventArgs e)
        {
            UstawZaawansowanePolaWlasneOsoba okno = new UstawZaawansowanePolaWlasneOsoba();
            okno.Owner = Window.GetWindow(this);
            okno.ShowDialog();
        }
    }
}
