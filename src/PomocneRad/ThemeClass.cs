/*
 * Supplies one shared list of fifteen Telerik themes, each with an ID and a display name. The
 * first read of ListaTheme calls ladujListe, which fills listTheme, and the getter then caches
 * that list in _list. Later reads return the same list object, so a change made by one caller is
 * seen by all. IDs run from 0 to 14 in list order, so an ID equals the theme's index in the list.
 */
using System.Collections.Generic;

using Telerik.Windows.Controls;

namespace PomocneRad
{
    /// <summary>
    /// Lista wszystkich dostępnych Themes
    /// dla FluentGrid
    /// </summary>
    public class ThemeClass
    {
        /// <summary>
        /// Statyczna właściwość, która przechowuje wszystkie zdefiniowane
        /// tematy.
        /// </summary>
        private static List<ThemeClass> _list;

        public int ID { get; set; }
        public string Name { get; set; }
        public Theme Theme { get; set; }

        /// <summary>
        /// Lista tematów, które można użyć.
        /// </summary>
        public static List<ThemeClass> ListaTheme
        {
            get
            {
                // The list is built only once, the first time _list is found null.
                if (_list == null)
                {
                    ladujListe();
                    // The list is shared, not copied, so adding to or removing from it affects
                    // every later reader.
                    _list = listTheme;
                }

                return _list;
            }
        }

        /// <summary>
        /// Załaduj dostępne tematy
        /// </summary>
        private static List<ThemeClass> listTheme = null;
        /// <summary>
        /// Each entry gets a new Theme instance; this private method is called only from the
        /// ListaTheme getter.
        /// </summary>
        private static void ladujListe()
        {
            listTheme = new List<ThemeClass>();
            // IDs must stay consecutive from 0 and follow list order if code uses the ID as an
            // index.
            listTheme.Add(new ThemeClass() { ID = 0, Name = "Windows 8", Theme = new Windows8Theme() });
            listTheme.Add(new ThemeClass() { ID = 1, Name = "Windows 7", Theme = new Windows7Theme() });
            listTheme.Add(new ThemeClass() { ID = 2, Name = "Vista", Theme = new VistaTheme() });
            listTheme.Add(new ThemeClass() { ID = 3, Name = "Office 2019", Theme = new Office2019Theme() });
            listTheme.Add(new ThemeClass() { ID = 4, Name = "Office 2016", Theme = new Office2016Theme() });
            listTheme.Add(new ThemeClass() { ID = 5, Name = "Office 2013", Theme = new Office2013Theme() });            
            listTheme.Add(new ThemeClass() { ID = 6, Name = "Office Silver", Theme = new Office_SilverTheme() });
            listTheme.Add(new ThemeClass() { ID = 7, Name = "Office Blue", Theme = new Office_BlueTheme() });
            listTheme.Add(new ThemeClass() { ID = 8, Name = "Office Black", Theme = new Office_BlackTheme() });
            listTheme.Add(new ThemeClass() { ID = 9, Name = "Crystal", Theme = new CrystalTheme() });
            listTheme.Add(new ThemeClass() { ID = 10, Name = "Fluent", Theme = new FluentTheme() });            
            listTheme.Add(new ThemeClass() { ID = 11, Name = "Green", Theme = new GreenTheme() });            
            listTheme.Add(new ThemeClass() { ID = 12, Name = "Expression Dark", Theme = new Expression_DarkTheme() });
            listTheme.Add(new ThemeClass() { ID = 13, Name = "Transparent", Theme = new TransparentTheme() });
            listTheme.Add(new ThemeClass() { ID = 14, Name = "Summer", Theme = new SummerTheme() });
        }
    }
}
