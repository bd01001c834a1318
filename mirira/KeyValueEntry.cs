/*
 * Defines an empty placeholder class and a mutable pair of strings set once by its constructor.
 */
using System.Windows.Controls;

namespace mirira
{
    public class EmptyRecord
    {
    }
    public class KeyValueEntry
    {
        public string Key { get; set; }
        public string Value { get; set; }
        public KeyValueEntry(string k,string v)
        {
            Key = k;
            Value = v;
        }

    }
}
