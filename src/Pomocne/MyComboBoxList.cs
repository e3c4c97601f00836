/*
 * Holds an ID, display name and arbitrary value; hidden from COM.
 */
using System.Runtime.InteropServices;

namespace Pomocne
{
    [ComVisible(false)]
    public class MyComboBoxList
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public object Val { get; set; }
    }
}
