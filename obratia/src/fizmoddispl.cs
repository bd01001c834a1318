namespace obratia
{
    /// <summary>
    /// Fizetési mód a választólistákhoz: bnev a megjelenő név, van = 1 ha kiválasztott. A
    /// jelölőlista kódja (kkod) és felirata (cbnev) a fizetési módból és a névből adódik.
    /// </summary>
    public class fizmoddispl
    {
        public fizmod fz { get; set; }
        public string bnev { get; set; }
        public string nev { get; set; }
        public string tipnev { get; set; }
        // Ha a kitöltő nem ad meg mást, a felirat a névből, a kód a fizetési módból adódik.
        private string _cbnev;
        private int? _kkod;
        public string cbnev { get { return _cbnev ?? bnev; } set { _cbnev = value; } }
        public int kkod { get { return _kkod ?? fz.fizmodid; } set { _kkod = value; } }
        public int van { get; set; }
    }

    /// <summary>
    /// Devizatípus a választólistákhoz: displ a megjelenő szöveg.
    /// </summary>
    public class devizatipdispl
    {
        public string displ { get; set; }
        public devizatip dt { get; set; }
        public devizatipdispl()
        {
            this.displ = string.Empty;
            this.dt = new devizatip();
        }
    }

    /// <summary>
    /// Bank a választólistákhoz: displ a megjelenő szöveg.
    /// </summary>
    public class banktipdispl
    {
        public string displ { get; set; }
        public bank dt { get; set; }
        public banktipdispl()
        {
            this.displ = string.Empty;
            this.dt = new bank();
        }
    }
}
