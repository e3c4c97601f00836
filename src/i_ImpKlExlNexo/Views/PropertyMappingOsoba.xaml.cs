using i_ImpKlExlNexo.Models;
using Telerik.Windows.Controls;

namespace i_ImpKlExlNexo.Views
{
    /// <summary>
    /// Dialog that maps the sheet's columns to the record fields. Confirming the mapping closes it
    /// with DialogResult true and PropertyMap set; Parametry then holds the mapped file's parameters.
    /// </summary>
    public partial class PropertyMappingOsoba : RadWindow
    {
        public static ParametryClassOsoba Parametry { get; set; }
        public ParametryClassOsoba Ustawienia { get; set; }
        public PropertyClassOsoba PropertyMap { get; set; }

        public PropertyMappingOsoba(string path)
        {
            InitializeComponent();
            radWizard.Content = new PageSelectPropertyOsoba(path, ref radWizard);
        }

        public PropertyMappingOsoba(ProfilClassOsoba profil)
        {
            InitializeComponent();
            radWizard.Content = new PageSelectPropertyOsoba(profil, ref radWizard);
        }
    }
}
