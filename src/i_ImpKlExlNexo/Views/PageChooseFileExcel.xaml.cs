using System.Windows.Controls;

namespace i_ImpKlExlNexo.Views
{
    /// <summary>
    /// Interaction logic for PageChooseFileExcel.xaml
    /// </summary>
    public partial class PageChooseFileExcel : Page
    {
        public PageChooseFileExcel()
        {
            InitializeComponent();
        }
    }
}
