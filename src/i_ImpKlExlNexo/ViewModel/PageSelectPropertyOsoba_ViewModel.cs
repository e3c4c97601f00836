using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DlaNexo_WPF.ViewModels.Commands;
using i_ImpKlExlNexo.Models;
using i_ImpKlExlNexo.Views;
using Pomocne;
using Telerik.Windows.Controls;

namespace i_ImpKlExlNexo.ViewModel
{
    /// <summary>
    /// Mapping page: fills ListaKolumn with the sheet's column names, puts the mapping into the
    /// property grid, and on Mapuj confirms it to the PropertyMappingOsoba dialog.
    /// </summary>
    public class PageSelectPropertyOsoba_ViewModel
    {
        /// <summary>Advanced custom fields' mapping, keyed by tab name.</summary>
        public static Dictionary<string, PWObjectOsoba> SlownikPW { get; set; }
        /// <summary>The column names of the mapped sheet, offered by every drop-down.</summary>
        public static List<string> ListaKolumn { get; set; }

        private RadPropertyGrid rpg;
        private ParametryClassOsoba parametry;

        public ICommand Mapuj { get; set; }

        public PageSelectPropertyOsoba_ViewModel(string filepath, ref RadPropertyGrid RPG, Action finish)
            : this(new PropertyClassOsoba { Adres = new AdresOsoba(), AdresyDodatkowe = new AdresyDodatkoweOsoba(), Kontakty = new KontaktyOsoba() },
                   new ParametryClassOsoba { SciezkaDoPliku = filepath }, RPG, finish)
        {
        }

        public PageSelectPropertyOsoba_ViewModel(ProfilClassOsoba PC, ref RadPropertyGrid RPG, Action finish)
            : this(PC.UstawieniaMapowania, PC.Parametry, RPG, finish)
        {
        }

        private PageSelectPropertyOsoba_ViewModel(PropertyClassOsoba mapowanie, ParametryClassOsoba parametry, RadPropertyGrid RPG, Action finish)
        {
            this.parametry = parametry;
            rpg = RPG;
            Mapuj = new RelayCommand(o => finish());
            DlaExcel excel = new DlaExcel();
            ListaKolumn = excel.CzytajKolumnyExcel(excel.GetConnectionString(parametry.SciezkaDoPliku)).Tables[0].Columns
                .Cast<DataColumn>().Select(c => c.ColumnName).ToList();
            rpg.Item = mapowanie;
        }

        /// <summary>
        /// Confirms the mapping in the grid: the dialog gets it as PropertyMap, its Parametry the
        /// mapped file's parameters, and closes with DialogResult true.
        /// </summary>
        public void FinishClick()
        {
            PropertyMappingOsoba okno = (PropertyMappingOsoba)Window.GetWindow(rpg);
            okno.PropertyMap = (PropertyClassOsoba)rpg.Item;
            PropertyMappingOsoba.Parametry = parametry;
            okno.DialogResult = true;
        }
    }
}
