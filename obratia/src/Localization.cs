namespace obratia
{
    public static class Localization
    {
        public static string Szoveg(string s)
        {
            // hidden string: not decoded; the key is returned as text.
            return s;
        }
    }
}
