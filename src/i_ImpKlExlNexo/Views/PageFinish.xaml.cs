/*
 * Wizard page whose constructor takes a property grid and a wizard by reference and builds the
 * page's content from its XAML.
 */
using i_ImpKlExlNexo.Models;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace i_ImpKlExlNexo.Views
{
    /// <summary>
    /// Interaction logic for PageFinish.xaml
    /// </summary>
    public partial class PageFinish : WizardPage
    {
        public PageFinish(ref RadPropertyGrid RPG, ref RadWizard wp)
        {
            InitializeComponent();
        }

    }
}
