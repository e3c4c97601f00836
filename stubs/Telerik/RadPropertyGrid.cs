// Stand-in for the Telerik property grid: it lists the public properties of Item, a text
// property as an editable drop-down of its TypeConverter's standard values, a nested object as
// an expander with its own properties.
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Telerik.Windows.Controls
{
    public class RadPropertyGrid : ContentControl
    {
        private object item;

        public object Item
        {
            get { return item; }
            set
            {
                item = value;
                Content = value == null ? null : new ScrollViewer { Content = Edytor(value) };
            }
        }

        private static StackPanel Edytor(object obiekt)
        {
            StackPanel panel = new StackPanel();
            var wlasciwosci = TypeDescriptor.GetProperties(obiekt).Cast<PropertyDescriptor>()
                .Where(p => p.IsBrowsable)
                .OrderBy(p => p.Attributes.OfType<DisplayAttribute>().FirstOrDefault()?.GetOrder() ?? 0);
            foreach (PropertyDescriptor pd in wlasciwosci)
            {
                string etykieta = pd.Attributes.OfType<DisplayAttribute>().FirstOrDefault()?.GetName() ?? pd.DisplayName;
                // Only string properties get an editor in this stub; any other property becomes an
                // expander of its own properties, or is left out when null, whereas Telerik gives
                // numbers, booleans and enums their own editors.
                if (pd.PropertyType == typeof(string))
                {
                    ComboBox lista = new ComboBox { IsEditable = true, Width = 250 };
                    if (pd.Converter.GetStandardValuesSupported())
                    {
                        lista.ItemsSource = pd.Converter.GetStandardValues();
                    }
                    lista.SetBinding(ComboBox.TextProperty, new Binding(pd.Name) { Source = obiekt, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
                    DockPanel wiersz = new DockPanel { Margin = new Thickness(2) };
                    DockPanel.SetDock(lista, Dock.Right);
                    wiersz.Children.Add(lista);
                    wiersz.Children.Add(new TextBlock { Text = etykieta, VerticalAlignment = VerticalAlignment.Center });
                    panel.Children.Add(wiersz);
                }
                else if (pd.GetValue(obiekt) != null)
                {
                    panel.Children.Add(new Expander { Header = etykieta, Content = Edytor(pd.GetValue(obiekt)) });
                }
            }
            return panel;
        }
    }
}
