// Stand-in for the nexo SDK: the price lists of a session's database (read only; a database has none until code adds them).
using System.Collections.Generic;
using System.Linq;
using InsERT.Moria.ModelDanych;
using InsERT.Moria.Sfera;

namespace InsERT.Moria.CennikiICeny
{
    public interface ICenniki
    {
        DaneCennikow Dane { get; }
    }

    public class DaneCennikow
    {
        private readonly BazaDanych baza;

        internal DaneCennikow(BazaDanych baza)
        {
            this.baza = baza;
        }

        public IEnumerable<Cennik> Wszystkie()
        {
            lock (baza)
            {
                return baza.Cenniki.ToList();
            }
        }
    }

    internal class Cenniki : ICenniki
    {
        internal Cenniki(BazaDanych baza)
        {
            Dane = new DaneCennikow(baza);
        }

        public DaneCennikow Dane { get; private set; }
    }
}
