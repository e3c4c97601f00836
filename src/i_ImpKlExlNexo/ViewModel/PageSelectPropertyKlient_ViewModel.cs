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
    /// property grid, and on Mapuj confirms it to the PropertyMappingKlient dialog.
    /// </summary>
    public class PageSelectPropertyKlient_ViewModel
    {
        /// <summary>Advanced custom fields' mapping, keyed by tab name.</summary>
        public static Dictionary<string, PWObjectKlient> SlownikPW { get; set; }
        /// <summary>The column names of the mapped sheet, offered by every drop-down.</summary>
        public static List<string> ListaKolumn { get; set; }

        private RadPropertyGrid rpg;
        private ParametryClassKlient parametry;

        public ICommand Mapuj { get; set; }

        public PageSelectPropertyKlient_ViewModel(string filepath, ref RadPropertyGrid RPG, Action finish)
            : this(new PropertyClassKlient { Adres = new AdresKlient(), AdresyDodatkowe = new AdresyDodatkoweKlient(), Kontakty = new KontaktyKlient() },
                   new ParametryClassKlient { SciezkaDoPliku = filepath }, RPG, finish)
        {
        }

        public PageSelectPropertyKlient_ViewModel(ProfilClassKlient PC, ref RadPropertyGrid RPG, Action finish)
            : this(PC.UstawieniaMapowania, PC.Parametry, RPG, finish)
        {
        }

        private PageSelectPropertyKlient_ViewModel(PropertyClassKlient mapowanie, ParametryClassKlient parametry, RadPropertyGrid RPG, Action finish)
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
            PropertyMappingKlient okno = (PropertyMappingKlient)Window.GetWindow(rpg);
            okno.PropertyMap = (PropertyClassKlient)rpg.Item;
            PropertyMappingKlient.Parametry = parametry;
            okno.DialogResult = true;
        }
    }
}
