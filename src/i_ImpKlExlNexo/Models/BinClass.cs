/*
 * Returns the string forms of an object's public property values, read through reflection; any
 * exception is swallowed and whatever was gathered so far is returned.
 */
using System.Collections.Generic;
using System.Reflection;

namespace i_ImpKlExlNexo.Models
{
    public class BinClass
    {
        public List<string> DajWartosciObiektuJakoListaString(object obj)
        {
            List<string> ret = new List<string>();
            try
            {
                foreach (PropertyInfo propertyInfo in obj.GetType().GetProperties())
                {
                    // Formatting through "{0}" turns a null value into an empty string, so null
                    // properties are skipped too.
                    string value = string.Format("{0}", propertyInfo.GetValue(obj, null));
                    if (!string.IsNullOrEmpty(value))
                    {
                        ret.Add(value);
                    }
                }
            }
            catch
            {

            }
            return ret;
        }
    }
}
