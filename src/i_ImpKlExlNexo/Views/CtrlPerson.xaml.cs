/*
 * User control whose bindings all resolve against its own PageChooseFileExcelOsoby_ViewModel,
 * created in the constructor and set as DataContext.
 */
using InsERT.Moria.Klienci;
using Newtonsoft.Json;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Newtonsoft.Json.Linq;
using i_ImpKlExlNexo.ViewModel;
using i_ImpKlExlNexo.Models;

namespace i_ImpKlExlNexo.Views
{
    /// <summary>
    /// Interaction logic for ctrl_Osoby.xaml
    /// </summary>
    public partial class ctrl_Osoby : UserControl
    {
        /// <summary>
        /// One view model per control instance, so separate instances never share state.
        /// </summary>
        PageChooseFileExcelOsoby_ViewModel vm;
        public ctrl_Osoby()
        {
            InitializeComponent();
            vm = new PageChooseFileExcelOsoby_ViewModel();
            this.DataContext = vm;
        }
    }
}
