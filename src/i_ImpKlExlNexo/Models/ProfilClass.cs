using System.Collections.Generic;

namespace i_ImpKlExlNexo.Models
{
    /// <summary>
    /// A saved client profile: the column mapping, the file parameters and the advanced custom
    /// fields' mapping keyed by tab name. Stored as JSON.
    /// </summary>
    public class ProfilClassKlient
    {
        public PropertyClassKlient UstawieniaMapowania { get; set; }
        public ParametryClassKlient Parametry { get; set; }
        public Dictionary<string, PWObjectKlient> SlownikPW { get; set; }
    }

    public class ProfilClassOsoba
    {
        public PropertyClassOsoba UstawieniaMapowania { get; set; }
        public ParametryClassOsoba Parametry { get; set; }
        public Dictionary<string, PWObjectOsoba> SlownikPW { get; set; }
    }

    public class ParametryClassKlient
    {
        public string SciezkaDoPliku { get; set; }
    }

    public class ParametryClassOsoba
    {
        public string SciezkaDoPliku { get; set; }
    }
}
