/*
 * Builds one tab per price list returned through Sfera, each tab holding an empty property grid
 * named after the price list title. The constructor stores the tab control and loads the tabs
 * straight away. TabLista raises PropertyChanged, so a bound view picks up the new list.
 */
using NexoHelperClass.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Telerik.Windows.Controls;

namespace i_ImpKlExlNexo.ViewModel
{
    /// <summary>
    /// Model
    /// </summary>
    public class UstawCenniki_ViewModel : INotifyPropertyChanged
    {
        private RadTabControl rtc { get; set; }

        public UstawCenniki_ViewModel(ref RadTabControl RTC)
        {
            this.rtc = RTC;
            // Loading runs inside the constructor, so TabLista is either set or still null by the
            // time construction returns.
            LadujZakladki();
        }

        private List<RadTabItem> _listaTab;

        /// <summary>
        /// Lista zakladek - po jednej dla kazdego cennika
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

        private void LadujZakladki()
        {
            try
            {
                // When Sfera is not running, nothing is built and TabLista stays null.
                if (NexoHelperClass.Core.NexoHelperClass.CzySferaUruchomiona())
                {
                    var listaCennikow = NexoHelperClass.Core.NexoHelperClass.Sfera.PodajObiektTypu<InsERT.Moria.CennikiICeny.ICenniki>().Dane.Wszystkie().ToList();

                    // Zero price lists leave TabLista untouched and raise no change notification.
                    if ((listaCennikow != null) && (listaCennikow.Count > 0))
                    {
                        List<RadTabItem> lTab = new List<RadTabItem>();
                        for (int i = 0; i < listaCennikow.Count; i++)
                        {
                            var item = listaCennikow[i];

                            RadTabItem tabitem = new RadTabItem();
                            RadPropertyGrid tabCont = new RadPropertyGrid();

                            // Spaces become underscores for the control name, so "Cennik hurtowy"
                            // gives "Cennik_hurtowy", while the header shows the original title.
                            string NazwaZakladki = item.Tytul.Replace(" ", "_");
                            tabCont.Name = NazwaZakladki;

                            tabitem.Header = item.Tytul;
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
            catch (Exception)
            {
                throw;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void btnZapisz_Click()
        {
        }
    }
}
