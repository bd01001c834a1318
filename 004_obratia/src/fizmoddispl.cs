namespace obratia
{
    /// <summary>
    /// Fizetési mód a választólistákhoz: bnev a megjelenő név, cbnev és kkod a jelölőlista felirata
    /// és kódja, van = 1 ha kiválasztott. fz-t a kitöltő adja meg.
    /// </summary>
    public class fizmoddispl
    {
        public fizmod fz { get; set; }
        public string bnev { get; set; }
        public string cbnev { get; set; }
        public int kkod { get; set; }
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
