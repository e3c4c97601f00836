// Stand-in for Telerik UI for WPF (not served by any registry): plain WPF controls under the
// Telerik names that the programs use. No Telerik look or behaviour is rebuilt.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls")]

namespace Telerik.Windows.Controls
{
    /// <summary>A window whose Header is its title and whose Icon takes an Image or an ImageSource.</summary>
    public class RadWindow : Window
    {
        public object Header
        {
            get { return Title; }
            set { Title = value?.ToString(); }
        }

        public new object Icon
        {
            get { return base.Icon; }
            set { base.Icon = value as ImageSource ?? (value as Image)?.Source; }
        }

        public static void Alert(DialogParameters parametry)
        {
            MessageBox.Show(parametry.Content?.ToString() ?? "", parametry.Header?.ToString() ?? "");
        }
    }

    public class DialogParameters
    {
        public object Content { get; set; }
        public object Header { get; set; }
    }

    public class RadMenu : Menu { }
    public class RadMenuItem : MenuItem { }
    public class RadButton : Button { }
    public class RadProgressBar : ProgressBar { }
    public class RadTabControl : TabControl { }
    public class RadTabItem : TabItem { }
    public class WizardPage : ContentControl { }
    public class RadWizard : ContentControl { }

    public static class StyleManager
    {
        public static Theme ApplicationTheme { get; set; }
    }

    public static class ParentOfTypeExtensions
    {
        /// <summary>The nearest ancestor of type T in the visual tree, or null.</summary>
        public static T ParentOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            DependencyObject rodzic = element == null ? null : VisualTreeHelper.GetParent(element);
            while (rodzic != null && !(rodzic is T))
            {
                rodzic = VisualTreeHelper.GetParent(rodzic);
            }
            return rodzic as T;
        }
    }
}
