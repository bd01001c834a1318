namespace obratia
{
    /// <summary>
    /// A cikk készlet ablak sorainak feliratai (a prgvar.milyenkeszlet négy készletfajtája, az
    /// aláhúzás és az összesen sor).
    /// </summary>
    public static class CikkKeszletFeliratok
    {
        public static string CikkKeszletSK() { return "Saját készlet:"; }
        public static string CikkKeszletBA() { return "Bizományba adott:"; }
        public static string CikkKeszletBK() { return "Bizományba kapott:"; }
        public static string CikkKeszletLf() { return "Lefoglalt:"; }
        public static string CikkKeszletAlH() { return "--------------------"; }
        public static string CikkKeszletOsz() { return "Összesen:"; }
    }
}
