/*
 * Builds one tab per advanced custom field defined for Podmiot, and can later gather the edited
 * objects back into a dictionary keyed by name. Each tab holds a property grid whose edited object
 * is a PWObjectOsoba. LadujZakladki runs in the constructor and seeds each grid from
 * PageSelectPropertyOsoba_ViewModel.SlownikPW when it has an entry under the same underscore name;
 * otherwise the grid gets a new PWObjectOsoba. btnZapisz_Click does not read TabLista: it casts
 * the RadTabControl's ItemsSource back to List<RadTabItem>. That control must therefore be fed the
 * same kind of list, and the collected objects end up in _dic, exposed as SlPW.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Telerik.Windows.Controls;
using NexoHelperClass.Core;

namespace i_ImpKlExlNexo.ViewModel
{
    /// <summary>
    /// Model
    /// </summary>
    public class UstawZaawansowanePolaWlasneOsoba_ViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Kept so btnZapisz_Click can read back the tabs the control actually holds.
        /// </summary>
        private RadTabControl rtc { get; set; }

        public UstawZaawansowanePolaWlasneOsoba_ViewModel(ref RadTabControl RTC)
        {
            this.rtc = RTC;
            LadujZakladki();
        }

        private List<RadTabItem> _listaTab;

        /// <summary>
        /// Zaawansowane pola wlasne(definicja)
        /// </summary>
        public List<RadTabItem> TabLista
        {
            get { return _listaTab; }
            set
            {
                _listaTab = value;
                OnPropertyChanged("TabLista");
            }
        }

        /// <summary>
        /// Last set of grid objects collected by btnZapisz_Click, keyed by grid name; null until a
        /// collect succeeds.
        /// </summary>
        private Dictionary<string, Models.PWObjectOsoba> _dic;

        public Dictionary<string, Models.PWObjectOsoba> SlPW
        {
            get
            {
                return _dic;
            }
            set
            {
                _dic = value;
            }
        }

        /// <summary>
        /// Builds one tab per advanced custom field of Podmiot. Any exception, including a field
        /// name that is not a valid grid name, is shown in a message, and TabLista keeps its
        /// previous value.
        /// </summary>
        private void LadujZakladki()
        {
            try
            {
                if (NexoHelperClass.Core.NexoHelperClass.CzySferaUruchomiona())
                {
                    InsERT.Moria.PolaWlasne2.IZaawansowanePolaWlasne zpw = NexoHelperClass.Core.NexoHelperClass.Sfera.PodajObiektTypu<InsERT.Moria.PolaWlasne2.IZaawansowanePolaWlasne>();
                    // The field list is queried only when Podmiot supports advanced fields and
                    // also has some; otherwise no tabs are built and TabLista keeps its value.
                    bool obslugujeZPW = zpw.ObslugujeZaawansowanePolaWlasne(typeof(InsERT.Moria.ModelDanych.Podmiot));
                    bool posiadaZPW = false;
                    if (obslugujeZPW)
                    {
                        posiadaZPW = zpw.PosiadaZaawansowanePolaWlasne(typeof(InsERT.Moria.ModelDanych.Podmiot));
                    }

                    //Sprawdz czy mozliwa obsluga oraz czy istnieja jakieś pola w formie obiektow tabel
                    if ((obslugujeZPW) && (posiadaZPW))
                    {
                        // The same Podmiot field definitions are read here as in the client view
                        // model; only the object type placed in each grid differs.
                        List<InsERT.Moria.PolaWlasne2.IZaawansowanePoleWlasne> PolaZP = zpw.PobierzZaawansowanePolaWlasne<InsERT.Moria.ModelDanych.Podmiot>().ToList();

                        if ((PolaZP != null) && (PolaZP.Count > 0))
                        {
                            List<RadTabItem> lTab = new List<RadTabItem>();
                            for (int i = 0; i < PolaZP.Count; i++)
                            {
                                var item = PolaZP[i];

                                RadTabItem tabitem = new RadTabItem();
                                RadPropertyGrid tabCont = new RadPropertyGrid();

                                string NazwaZakladki = item.Nazwa.Replace(" ", "_");
                                // This name is both the SlownikPW key read just below and the key
                                // btnZapisz_Click saves under, so "Data umowy" is looked up and
                                // saved as "Data_umowy". A missing or null entry yields a fresh
                                // PWObjectOsoba, because SprawdzCzyJestWSlowniku returns false in
                                // both cases.
                                tabCont.Name = NazwaZakladki;

                                //pobierz cokolwiek zapisalismy wczesniej
                                tabCont.Item = ((PageSelectPropertyOsoba_ViewModel.SlownikPW != null) && SprawdzCzyJestWSlowniku(NazwaZakladki)) ? PageSelectPropertyOsoba_ViewModel.SlownikPW[NazwaZakladki] : new Models.PWObjectOsoba();

                                tabitem.Header = item.Nazwa;
                                tabitem.Content = tabCont;

                                lTab.Add(tabitem);
                            }

                            if (lTab.Count > 0)
                            {
                                TabLista = lTab;
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // The error is shown instead of rethrown, so the constructor still returns.
                System.Windows.MessageBox.Show("Błąd wczytywania pól własnych:\n\n" + ex.Message, "Błąd");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// W tym przypadku pozwala zaladowac zakladke z glownego view
        /// </summary>
        public void btnZapisz_Click()
        {
            try
            {
                // The dictionary is filled first and swapped into _dic only at the end, so a
                // failure part-way through leaves the previous SlPW in place.
                Dictionary<string, Models.PWObjectOsoba> dic = new Dictionary<string, Models.PWObjectOsoba>();
                //nazwa zakladki, value
                var val = rtc.ItemsSource;

                if (val != null)
                {
                    // The cast requires ItemsSource to be a List<RadTabItem>. Any other type
                    // throws, and the empty catch below ends the call with no message.
                    List<RadTabItem> tabs = (List<RadTabItem>)(val);

                    if ((tabs != null) && (tabs.Count > 0))
                    {
                        for (int i = 0; i < tabs.Count; i++)
                        {
                            // Each tab's content must be a RadPropertyGrid whose Item is a
                            // PWObjectOsoba, which is how LadujZakladki builds them.
                            var temp = (RadPropertyGrid)tabs[i].Content;
                            var name = temp.Name;
                            var item = (Models.PWObjectOsoba)temp.Item;
                            // Two grids with the same name make Add throw; the empty catch absorbs
                            // this and _dic stays as it was.
                            dic.Add(name, item);
                        }

                        //stalosc
                        if (dic.Count > 0)
                        {
                            _dic = dic;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sprawdza czy klucz jest w slowniku który załadowaliśmy przed zapisem (musi być sprawdzane bo jeszcze może nie być)
        /// </summary>
        /// <param name="nazwa"></param>
        /// <returns></returns>
        private bool SprawdzCzyJestWSlowniku(string nazwa)
        {
            bool wynik = false;
            try
            {
                // Any exception from the lookup is swallowed and reported as false, and a null
                // entry also gives false.
                wynik = PageSelectPropertyOsoba_ViewModel.SlownikPW[nazwa] != null;
            }
            catch
            {
            }

            return wynik;
        }
    }
}
