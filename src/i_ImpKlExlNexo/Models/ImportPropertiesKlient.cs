/*
 * Defines the client import mapping. Each string property of PropertyClassKlient holds the sheet
 * column picked for one nexo field, and the rows handed to OperacjeNexoWspolne carry columns named
 * after these properties. The nested classes group the main address, extra address and contact
 * fields under one expandable entry each. Every mapped string uses MyConverterKlient, which offers
 * the current column names from PageSelectPropertyKlient_ViewModel.ListaKolumn through
 * ListOfColumnsKlient whenever the list is asked for. Display's GroupName and Order give each
 * field its category and sort position.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

using i_ImpKlExlNexo.ViewModel;

namespace i_ImpKlExlNexo.Models
{
    /// <summary>
    /// The company-record twin of PropertyClassOsoba: each string property holds the sheet column
    /// picked for that field.
    /// </summary>
    public class PropertyClassKlient
    {
        /// <summary>
        /// The picked column's value is compared with the Symbol and NIP of existing companies,
        /// ignoring case, spaces and dashes. For example, "123-45 6" matches a NIP stored as
        /// "123456". An empty value always leads to a new record.
        /// </summary>
        [Display(Name = "Wyszukaj klienta po", GroupName = "WYSZUKIWANIE", Order = 0)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string WyszukiwaniePo { get; set; }

        /// <summary>
        /// Nazwa is also the text the import log quotes for a company.
        /// </summary>
        [Display(Name = "Nazwa", GroupName = "PODSTAWOWE", Order = 1)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string Nazwa { get; set; }

        [Display(Name = "Nazwa pełna", GroupName = "PODSTAWOWE", Order = 2)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string NazwaPelna { get; set; }

        /// <summary>
        /// NIP is also one of the keys WyszukiwaniePo is matched against, so a NIP written with
        /// dashes still finds the record.
        /// </summary>
        [Display(Name = "NIP", GroupName = "PODSTAWOWE", Order = 3)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string NIP { get; set; }
        /// <summary>
        /// This property has no converter because Adres is a group of column choices rather than a
        /// single column; it is edited through AdresKlient's properties.
        /// </summary>
        [Display(Name = "Adres", GroupName = "PODSTAWOWE", Order = 4)]
        public AdresKlient Adres { get; set; }

        [Display(Name = "Uwagi", GroupName = "PODSTAWOWE", Order = 5)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string Uwagi { get; set; }

        [Display(Name = "Grupa", GroupName = "PODSTAWOWE", Order = 7)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string Grupa { get; set; }

        /// <summary>
        /// Symbol is the other key WyszukiwaniePo searches. Changing the Symbol column can
        /// therefore make rows that matched before create new records instead.
        /// </summary>
        [Display(Name = "Symbol", GroupName = "PODSTAWOWE", Order = 8)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string Symbol { get; set; }

        /// <summary>
        /// The five sales-procedure columns fill positions 0 to 4 of ProceduryJPKSprzedazy in
        /// order, with JPK1 going to index 0.
        /// </summary>
        [Display(Name = "Procedura sprzedaży JPK1", GroupName = "PODSTAWOWE", Order = 10)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string ProceduraSprzedazyJPK1 { get; set; }

        [Display(Name = "Procedura sprzedaży JPK2", GroupName = "PODSTAWOWE", Order = 11)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string ProceduraSprzedazyJPK2 { get; set; }

        [Display(Name = "Procedura sprzedaży JPK3", GroupName = "PODSTAWOWE", Order = 12)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string ProceduraSprzedazyJPK3 { get; set; }

        [Display(Name = "Procedura sprzedaży JPK4", GroupName = "PODSTAWOWE", Order = 13)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string ProceduraSprzedazyJPK4 { get; set; }

        [Display(Name = "Procedura sprzedaży JPK5", GroupName = "PODSTAWOWE", Order = 14)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string ProceduraSprzedazyJPK5 { get; set; }

        /// <summary>
        /// Only two purchase-procedure columns exist; they fill ProceduryJPKZakupu[0] and [1].
        /// </summary>
        [Display(Name = "Procedura zakupu JPK1", GroupName = "PODSTAWOWE", Order = 15)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string ProceduraZakupuJPK1 { get; set; }

        [Display(Name = "Procedura zakupu JPK2", GroupName = "PODSTAWOWE", Order = 16)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string ProceduraZakupuJPK2 { get; set; }
        /// <summary>
        /// The cells of this column must hold paths to image files, whose bytes are then stored. An
        /// empty cell clears Zdjecia[0], and a path that does not exist stops the row with a
        /// FileNotFoundException.
        /// </summary>
        [Display(Name = "Zdjęcie 1", GroupName = "Opis", Order = 305)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string Zdjecie1 { get; set; }

        [Display(Name = "Zdjęcie 2", GroupName = "Opis", Order = 306)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string Zdjecie2 { get; set; }

        [Display(Name = "Zdjęcie 3", GroupName = "Opis", Order = 307)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string Zdjecie3 { get; set; }

        [Display(Name = "Zdjęcie 4", GroupName = "Opis", Order = 308)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string Zdjecie4 { get; set; }

        [Display(Name = "Zdjęcie 5", GroupName = "Opis", Order = 309)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string Zdjecie5 { get; set; }

        #region RACHUNKI 
        /// <summary>
        /// Numer and NazwaRachunku set the record's Rachunek. A row with neither column leaves the
        /// account as it was.
        /// </summary>
        [Display(Name = "Numer", GroupName = "Rachunki", Order = 100)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string Numer { get; set; }

        [Display(Name = "Nazwa rachunku", GroupName = "Rachunki", Order = 101)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string NazwaRachunku { get; set; }
        #endregion

        #region ADRESY DODATKOWE
        /// <summary>
        /// The extra-address and contact groups share the Kontakty category, and Order 200 and 201
        /// keep the address first.
        /// </summary>
        [Display(Name = "Adresy dodatkowe", GroupName = "Kontakty", Order = 200)]
        public AdresyDodatkoweKlient AdresyDodatkowe { get; set; }
        #endregion

        #region KONTAKTY
        [Display(Name = "Kontakty", GroupName = "Kontakty", Order = 201)]
        public KontaktyKlient Kontakty { get; set; }
        #endregion

        #region OPIS
        /// <summary>
        /// Cecha1 to Cecha5 fill Cechy[0] to [4]. They share the Opis category with the photos,
        /// which sort after them at Order 305 to 309.
        /// </summary>
        [Display(Name = "Cecha 1", GroupName = "Opis", Order = 300)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string Cecha1 { get; set; }

        [Display(Name = "Cecha 2", GroupName = "Opis", Order = 301)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string Cecha2 { get; set; }

        [Display(Name = "Cecha 3", GroupName = "Opis", Order = 302)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string Cecha3 { get; set; }

        [Display(Name = "Cecha 4", GroupName = "Opis", Order = 303)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string Cecha4 { get; set; }

        [Display(Name = "Cecha 5", GroupName = "Opis", Order = 304)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string Cecha5 { get; set; }
        #endregion

        #region PW
        /// <summary>
        /// PoleWlasne1 to 8 fill the record's PolaWlasne[0] to [7]. Advanced custom fields are not
        /// mapped here; they arrive as separate columns ending in "_Wartosc".
        /// </summary>
        [Display(Name = "Pole własne 1", GroupName = "POLA WŁASNE", Order = 1100)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string PoleWlasne1 { get; set; }

        [Display(Name = "Pole własne 2", GroupName = "POLA WŁASNE", Order = 1101)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string PoleWlasne2 { get; set; }

        [Display(Name = "Pole własne 3", GroupName = "POLA WŁASNE", Order = 1102)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string PoleWlasne3 { get; set; }

        [Display(Name = "Pole własne 4", GroupName = "POLA WŁASNE", Order = 1104)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string PoleWlasne4 { get; set; }

        [Display(Name = "Pole własne 5", GroupName = "POLA WŁASNE", Order = 1105)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string PoleWlasne5 { get; set; }

        [Display(Name = "Pole własne 6", GroupName = "POLA WŁASNE", Order = 1106)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string PoleWlasne6 { get; set; }

        [Display(Name = "Pole własne 7", GroupName = "POLA WŁASNE", Order = 1107)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string PoleWlasne7 { get; set; }

        [Display(Name = "Pole własne 8", GroupName = "POLA WŁASNE", Order = 1108)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string PoleWlasne8 { get; set; }
        #endregion
    }

    #region KLASY
    /// <summary>
    /// Holds the column choices for one contact; its Order values only rank these three fields
    /// among themselves.
    /// </summary>
    public class KontaktyKlient
    {
        [Display(Name = "Numer lub adres", Order = 316)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string NumerLubAdres { get; set; }

        [Display(Name = "Rodzaj", Order = 317)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string Rodzaj { get; set; }

        /// <summary>
        /// The cell is read as yes or no: "1", "tak", "t", "true", "prawda", "x", "yes" and "y"
        /// mean yes in any letter case, and any other text means no.
        /// </summary>
        [Display(Name = "Kontakt podstawowy", Order = 318)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string KontaktPodstawowy { get; set; }
        /// <summary>
        /// Returning "" makes the group show as blank text rather than as its type name wherever it
        /// is displayed as a string.
        /// </summary>
        public override string ToString() { return ""; }
    }

    /// <summary>
    /// Holds one column choice for each part of the main address, written into the record's Adres.
    /// </summary>
    public class AdresKlient
    {
        [Display(Name = "Ulica", Order = 401)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string Ulica { get; set; }

        [Display(Name = "Nr domu", Order = 402)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string NrDomu { get; set; }

        [Display(Name = "Nr lokalu", Order = 403)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string NrLokalu { get; set; }

        [Display(Name = "Kod pocztowy", Order = 404)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string KodPocztowy { get; set; }

        [Display(Name = "Miasto", Order = 405)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string Miasto { get; set; }

        [Display(Name = "Poczta", Order = 406)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string Poczta { get; set; }

        [Display(Name = "Województwo", Order = 407)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string Wojewodztwo { get; set; }

        [Display(Name = "Kraj", Order = 408)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string Kraj { get; set; }

        public override string ToString() { return ""; }
    }

    /// <summary>
    /// These fields go into the record's AdresDodatkowy.
    /// </summary>
    public class AdresyDodatkoweKlient
    {
        [Display(Name = "Nazwa dodatkowa", Order = 501)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string NazwaDodatkowa { get; set; }

        [Display(Name = "Ulica dodatkowa", Order = 502)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string UlicaDodatkowa { get; set; }

        [Display(Name = "Nr domu dodatkowy", Order = 503)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string NrDomuDodatkowy { get; set; }

        [Display(Name = "Nr lokalu dodatkowy", Order = 504)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string NrLokaluDodatkowy { get; set; }

        [Display(Name = "Kod pocztowy dodatkowy", Order = 505)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string KodPocztowyDodatkowy { get; set; }

        [Display(Name = "Miejscowość dodatkowa", Order = 506)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string MiejscowoscDodatkowa { get; set; }

        [Display(Name = "Poczta Dodatkowa", Order = 507)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string PocztaDodatkowa { get; set; }

        [Display(Name = "Województwo dodatkowe", Order = 508)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string WojewodztwoDodatkowe { get; set; }

        [Display(Name = "Państwo dodatkowe", Order = 509)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string PanstwoDodatkowe { get; set; }

        [Display(Name = "Typ adresu", Order = 510)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string TypAdresu { get; set; }

        /// <summary>
        /// Podstawowy is read as yes or no like KontaktPodstawowy; the other extra-address fields
        /// are copied as trimmed text.
        /// </summary>
        [Display(Name = "Podstawowy", Order = 511)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string Podstawowy { get; set; }
        public override string ToString() { return ""; }
    }
    /// <summary>
    /// Holds the value mapping of one advanced custom field; ProfilClassKlient.SlownikPW keeps one
    /// of these per tab name.
    /// </summary>
    public class PWObjectKlient
    {
        [Display(Name = "Wartość PW", Order = 1)]
        [TypeConverter(typeof(MyConverterKlient))]
        public string Wartosc { get; set; }
    }
    #endregion
    public class MyConverterKlient : TypeConverter
    {
        /// <summary>
        /// Returning true turns the property into a pick list. Exclusivity is not overridden, so it
        /// stays false and a value that is not in the list is still accepted.
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            try
            {
                // A new ListOfColumnsKlient is built on every call, so the list reflects
                // ListaKolumn as it is when the editor asks for it, not as it was when the mapping
                // was built.
                return new TypeConverter.StandardValuesCollection(new ListOfColumnsKlient().Names);
            }
            catch { }
            // Any failure while building the list falls back to the base implementation, which
            // offers no values.
            return base.GetStandardValues(context);
        }
    }
    public class ListOfColumnsKlient
    {
        List<string> myNames;
        public ListOfColumnsKlient()
        {
            // The field holds the same list object that ListaKolumn returns, so columns added to
            // that list later also show up through Names.
            myNames = PageSelectPropertyKlient_ViewModel.ListaKolumn;
        }
        /// <summary>
        /// This keeps Names from being shown as an editable entry when the object's properties are
        /// browsed.
        /// </summary>
        [Browsable(false)]
        public List<string> Names
        {
            get
            {
                return myNames;
            }
        }
    }
}
