/*
 * User control whose bindings all resolve against its own PageChooseFileExcelKlienci_ViewModel,
 * created in the constructor and set as DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using InsERT.Moria.Klienci;
using i_ImpKlExlNexo.Models;
using Telerik.Windows.Controls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using i_ImpKlExlNexo.ViewModel;

namespace i_ImpKlExlNexo.Views
{
    /// <summary>
    /// Interaction logic for ctrl_Klienci.xaml
    /// </summary>
    public partial class ctrl_Klienci : UserControl
    {
        /// <summary>
        /// One view model per control instance, so separate instances never share state.
        /// </summary>
        PageChooseFileExcelKlienci_ViewModel vm;
        public ctrl_Klienci()
        {
            InitializeComponent();
            vm = new PageChooseFileExcelKlienci_ViewModel();
            this.DataContext = vm;
        }
    }
}
