using i_ImpKlExlNexo.Models;
using Telerik.Windows.Controls;

namespace i_ImpKlExlNexo.Views
{
    /// <summary>
    /// Dialog that maps the sheet's columns to the record fields. Confirming the mapping closes it
    /// with DialogResult true and PropertyMap set; Parametry then holds the mapped file's parameters.
    /// </summary>
    public partial class PropertyMappingKlient : RadWindow
    {
        public static ParametryClassKlient Parametry { get; set; }
        public ParametryClassKlient Ustawienia { get; set; }
        public PropertyClassKlient PropertyMap { get; set; }

        public PropertyMappingKlient(string path)
        {
            InitializeComponent();
            radWizard.Content = new PageSelectPropertyKlient(path, ref radWizard);
        }

        public PropertyMappingKlient(ProfilClassKlient profil)
        {
            InitializeComponent();
            radWizard.Content = new PageSelectPropertyKlient(profil, ref radWizard);
        }
    }
}
