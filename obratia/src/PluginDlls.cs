/*
 * Plain settable record; its empty constructor leaves strings null and other members at defaults.
 */
namespace obratia
{
    public class PluginDlls
    {
        public bool b { get; set; }
        public string dllnev { get; set; }
        public string description { get; set; }

        public PluginDlls()
        {
        }
    }
}
