/*
 * Describes the fields a person import can fill, for a property editor that groups and orders them
 * by their Display attributes. Almost every string property uses MyConverterOsoba, so its value is
 * chosen from a drop-down of the column names that PageSelectPropertyOsoba_ViewModel.ListaKolumn
 * holds when the list opens. The address, extra-address and contact fields sit in nested classes
 * whose properties are ordered only within their own class. Those nested classes return an empty
 * ToString, so their parent row shows no text and no type name.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

using i_ImpKlExlNexo.ViewModel;

namespace i_ImpKlExlNexo.Models
{
    /// <summary>
    /// Every string property stays null until a column name is chosen for it.
    /// </summary>
    public class PropertyClassOsoba
    {
        /// <summary>
        /// The search key is also chosen from the column list; Order 0 puts it before every other
        /// field.
        /// </summary>
        [Display(Name = "Wyszukaj osoby po", GroupName = "WYSZUKIWANIE", Order = 0)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string WyszukiwaniePo { get; set; }

        [Display(Name = "Imię", GroupName = "PODSTAWOWE", Order = 1)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string Imie { get; set; }

        [Display(Name = "Nazwisko", GroupName = "PODSTAWOWE", Order = 2)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string Nazwisko { get; set; }

        [Display(Name = "NIP", GroupName = "PODSTAWOWE", Order = 3)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string NIP { get; set; }

        /// <summary>
        /// No TypeConverter here: the value is an AdresOsoba object whose own properties carry the
        /// drop-downs.
        /// </summary>
        [Display(Name = "Adres", GroupName = "PODSTAWOWE", Order = 4)]
        public AdresOsoba Adres { get; set; }

        [Display(Name = "Uwagi", GroupName = "PODSTAWOWE", Order = 5)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string Uwagi { get; set; }

        [Display(Name = "Klient", GroupName = "PODSTAWOWE", Order = 6)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string Klient { get; set; }

        [Display(Name = "Grupa", GroupName = "PODSTAWOWE", Order = 7)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string Grupa { get; set; }

        [Display(Name = "Symbol", GroupName = "PODSTAWOWE", Order = 8)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string Symbol { get; set; }

        [Display(Name = "PESEL", GroupName = "PODSTAWOWE", Order = 9)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string PESEL { get; set; }

        [Display(Name = "Procedura sprzedaży JPK1", GroupName = "PODSTAWOWE", Order = 10)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string ProceduraSprzedazyJPK1 { get; set; }

        [Display(Name = "Procedura sprzedaży JPK2", GroupName = "PODSTAWOWE", Order = 11)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string ProceduraSprzedazyJPK2 { get; set; }

        [Display(Name = "Procedura sprzedaży JPK3", GroupName = "PODSTAWOWE", Order = 12)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string ProceduraSprzedazyJPK3 { get; set; }

        [Display(Name = "Procedura sprzedaży JPK4", GroupName = "PODSTAWOWE", Order = 13)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string ProceduraSprzedazyJPK4 { get; set; }

        [Display(Name = "Procedura sprzedaży JPK5", GroupName = "PODSTAWOWE", Order = 14)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string ProceduraSprzedazyJPK5 { get; set; }

        [Display(Name = "Procedura zakupu JPK1", GroupName = "PODSTAWOWE", Order = 15)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string ProceduraZakupuJPK1 { get; set; }

        [Display(Name = "Procedura zakupu JPK2", GroupName = "PODSTAWOWE", Order = 16)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string ProceduraZakupuJPK2 { get; set; }

        /// <summary>
        /// Declared before Cecha1 to Cecha5, but their Order values place the photos after them;
        /// the editor follows Order, not declaration order.
        /// </summary>
        [Display(Name = "Zdjęcie 1", GroupName = "Opis", Order = 305)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string Zdjecie1 { get; set; }

        [Display(Name = "Zdjęcie 2", GroupName = "Opis", Order = 306)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string Zdjecie2 { get; set; }

        [Display(Name = "Zdjęcie 3", GroupName = "Opis", Order = 307)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string Zdjecie3 { get; set; }

        [Display(Name = "Zdjęcie 4", GroupName = "Opis", Order = 308)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string Zdjecie4 { get; set; }

        [Display(Name = "Zdjęcie 5", GroupName = "Opis", Order = 309)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string Zdjecie5 { get; set; }

        #region RACHUNKI 
        /// <summary>
        /// Orders are spaced by group: PODSTAWOWE 0-16, Rachunki 100-101, Kontakty 200-201, Opis
        /// 300-309, POLA WŁASNE 1100 and up. A new field keeps its place only if it takes a number
        /// in its group's range.
        /// </summary>
        [Display(Name = "Numer", GroupName = "Rachunki", Order = 100)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string Numer { get; set; }

        [Display(Name = "Nazwa rachunku", GroupName = "Rachunki", Order = 101)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string NazwaRachunku { get; set; }
        #endregion

        #region ADRESY DODATKOWE
        /// <summary>
        /// Holds an AdresyDodatkoweOsoba object; its sub-fields use Orders 501 to 511, which count
        /// only within that class.
        /// </summary>
        [Display(Name = "Adresy dodatkowe", GroupName = "Kontakty", Order = 200)]
        public AdresyDodatkoweOsoba AdresyDodatkowe { get; set; }
        #endregion

        #region KONTAKTY
        /// <summary>
        /// Sorted after AdresyDodatkowe in the same Kontakty group by Order 201.
        /// </summary>
        [Display(Name = "Kontakty", GroupName = "Kontakty", Order = 201)]
        public KontaktyOsoba Kontakty { get; set; }
        #endregion

        #region OPIS
        [Display(Name = "Cecha 1", GroupName = "Opis", Order = 300)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string Cecha1 { get; set; }

        [Display(Name = "Cecha 2", GroupName = "Opis", Order = 301)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string Cecha2 { get; set; }

        [Display(Name = "Cecha 3", GroupName = "Opis", Order = 302)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string Cecha3 { get; set; }

        [Display(Name = "Cecha 4", GroupName = "Opis", Order = 303)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string Cecha4 { get; set; }

        [Display(Name = "Cecha 5", GroupName = "Opis", Order = 304)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string Cecha5 { get; set; }
        #endregion

        #region PW
        /// <summary>
        /// Orders 1100 to 1108 keep the custom fields in sequence 1 to 8; 1103 is free.
        /// </summary>
        [Display(Name = "Pole własne 1", GroupName = "POLA WŁASNE", Order = 1100)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string PoleWlasne1 { get; set; }

        [Display(Name = "Pole własne 2", GroupName = "POLA WŁASNE", Order = 1101)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string PoleWlasne2 { get; set; }

        [Display(Name = "Pole własne 3", GroupName = "POLA WŁASNE", Order = 1102)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string PoleWlasne3 { get; set; }

        [Display(Name = "Pole własne 4", GroupName = "POLA WŁASNE", Order = 1104)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string PoleWlasne4 { get; set; }

        [Display(Name = "Pole własne 5", GroupName = "POLA WŁASNE", Order = 1105)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string PoleWlasne5 { get; set; }

        [Display(Name = "Pole własne 6", GroupName = "POLA WŁASNE", Order = 1106)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string PoleWlasne6 { get; set; }

        [Display(Name = "Pole własne 7", GroupName = "POLA WŁASNE", Order = 1107)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string PoleWlasne7 { get; set; }

        [Display(Name = "Pole własne 8", GroupName = "POLA WŁASNE", Order = 1108)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string PoleWlasne8 { get; set; }
        #endregion
    }

    #region KLASY
    /// <summary>
    /// Grouped contact fields. Their Orders 316 to 318 sort them only among themselves.
    /// </summary>
    public class KontaktyOsoba
    {
        [Display(Name = "Numer lub adres", Order = 316)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string NumerLubAdres { get; set; }

        [Display(Name = "Rodzaj", Order = 317)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string Rodzaj { get; set; }

        [Display(Name = "Kontakt podstawowy", Order = 318)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string KontaktPodstawowy { get; set; }

        /// <summary>
        /// Returns empty text, so displaying this object through ToString shows nothing instead of
        /// the type name.
        /// </summary>
        public override string ToString() { return ""; }
    }

    /// <summary>
    /// Primary address fields, ordered 401 to 408 within this class.
    /// </summary>
    public class AdresOsoba
    {
        [Display(Name = "Ulica", Order = 401)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string Ulica { get; set; }

        [Display(Name = "Nr domu", Order = 402)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string NrDomu { get; set; }

        [Display(Name = "Nr lokalu", Order = 403)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string NrLokalu { get; set; }

        [Display(Name = "Kod pocztowy", Order = 404)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string KodPocztowy { get; set; }

        [Display(Name = "Miasto", Order = 405)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string Miasto { get; set; }

        [Display(Name = "Poczta", Order = 406)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string Poczta { get; set; }

        [Display(Name = "Województwo", Order = 407)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string Wojewodztwo { get; set; }

        [Display(Name = "Kraj", Order = 408)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string Kraj { get; set; }

        public override string ToString() { return ""; }
    }

    /// <summary>
    /// Extra-address fields; every one draws its value from the same column drop-down.
    /// </summary>
    public class AdresyDodatkoweOsoba
    {
        [Display(Name = "Nazwa dodatkowa", Order = 501)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string NazwaDodatkowa { get; set; }

        [Display(Name = "Ulica dodatkowa", Order = 502)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string UlicaDodatkowa { get; set; }

        [Display(Name = "Nr domu dodatkowy", Order = 503)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string NrDomuDodatkowy { get; set; }

        [Display(Name = "Nr lokalu dodatkowy", Order = 504)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string NrLokaluDodatkowy { get; set; }

        [Display(Name = "Kod pocztowy dodatkowy", Order = 505)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string KodPocztowyDodatkowy { get; set; }

        [Display(Name = "Miejscowość dodatkowa", Order = 506)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string MiejscowoscDodatkowa { get; set; }

        [Display(Name = "Poczta Dodatkowa", Order = 507)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string PocztaDodatkowa { get; set; }

        [Display(Name = "Województwo dodatkowe", Order = 508)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string WojewodztwoDodatkowe { get; set; }

        [Display(Name = "Państwo dodatkowe", Order = 509)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string PanstwoDodatkowe { get; set; }

        [Display(Name = "Typ adresu", Order = 510)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string TypAdresu { get; set; }

        [Display(Name = "Podstawowy", Order = 511)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string Podstawowy { get; set; }
        public override string ToString() { return ""; }
    }


    /// <summary>
    /// Wraps a single value that is also picked from the column list.
    /// </summary>
    public class PWObjectOsoba
    {
        [Display(Name = "Wartość PW", Order = 1)]
        [TypeConverter(typeof(MyConverterOsoba))]
        public string Wartosc { get; set; }
    }
    #endregion

    /// <summary>
    /// Returning true from GetStandardValuesSupported makes editors offer a drop-down.
    /// GetStandardValuesExclusive is not overridden, so the base answer is false and typed values
    /// are allowed too.
    /// </summary>
    public class MyConverterOsoba : TypeConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // A new ListOfColumnsOsoba is made on each call, so the drop-down shows the column
            // list as it is when opened.
            try
            {
                ListOfColumnsOsoba obj = new ListOfColumnsOsoba();
                return new TypeConverter.StandardValuesCollection(obj.Names);
            }
            catch { }
            // Reached only if reading the column list throws; the base TypeConverter then supplies
            // no standard values.
            return base.GetStandardValues(context);
        }
    }

    public class ListOfColumnsOsoba
    {
        /// <summary>
        /// Read once in the constructor from the view model's static ListaKolumn.
        /// </summary>
        List<string> myNames;
        public ListOfColumnsOsoba()
        {
            myNames = PageSelectPropertyOsoba_ViewModel.ListaKolumn;
        }

        /// <summary>
        /// Hidden from property editors, so Names never appears as an editable row.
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
