/*
 * Holds the display data for a stock window: a raktid string plus five quantity rows (sk, ba, bk,
 * lf, ossz) and an underline row. Each quantity row has a number, a label text, a formatted value
 * text and a Visibility, while the underline row has only a text and a Visibility. The constructor
 * fills every label and zero text but leaves every row collapsed, so callers must switch on the
 * rows they want shown.
 */
using System.Windows;

namespace obratia
{
    /// <summary>
    /// Cikk készlet ablakát feltöltő adatok
    /// </summary>
    public class CikkKeszlet
    {
        public string raktid { get; set; }

        /// <summary>
        /// The constructor sets only skdipl, never sk, so code that changes sk must also reformat
        /// skdipl or the text stays at zero; the same holds for ba, bk, lf and ossz.
        /// </summary>
        public double sk { get; set; }
        public string skdiplnev { get; set; }
        public string skdipl { get; set; }
        public Visibility skvisible { get; set; }

        public double ba { get; set; }
        public string badiplnev { get; set; }
        public string badipl { get; set; }
        public Visibility bavisible { get; set; }

        public double bk { get; set; }
        public string bkdiplnev { get; set; }
        public string bkdipl { get; set; }
        public Visibility bkvisible { get; set; }

        public double lf { get; set; }
        public string lfdiplnev { get; set; }
        public string lfdipl { get; set; }
        public Visibility lfvisible { get; set; }

        public string alahuzdipl { get; set; }
        public Visibility alahuzvisible { get; set; }

        public double ossz { get; set; }
        public string osszdiplnev { get; set; }
        public string osszdipl { get; set; }
        public Visibility osszvisible { get; set; }

        /// <summary>
        /// Inicializálás
        /// </summary>
        public CikkKeszlet()
        {
            // Labels come from CikkKeszletFeliratok and every quantity text starts as zero formatted with
            // prgvar.stringdbformat, so the window shows a consistent number format before any
            // data is loaded.
            this.skdiplnev = CikkKeszletFeliratok.CikkKeszletSK();
            this.skdipl = string.Format(prgvar.stringdbformat, 0);
            this.badiplnev = CikkKeszletFeliratok.CikkKeszletBA();
            this.badipl = string.Format(prgvar.stringdbformat, 0);
            this.bkdiplnev = CikkKeszletFeliratok.CikkKeszletBK();
            this.bkdipl = string.Format(prgvar.stringdbformat, 0);
            this.lfdiplnev = CikkKeszletFeliratok.CikkKeszletLf();
            this.lfdipl = string.Format(prgvar.stringdbformat, 0);
            // The underline row has no number, so it gets a label text from CikkKeszletFeliratok
            // but no formatted zero.
            this.alahuzdipl = CikkKeszletFeliratok.CikkKeszletAlH();
            this.osszdiplnev = CikkKeszletFeliratok.CikkKeszletOsz();
            this.osszdipl = string.Format(prgvar.stringdbformat, 0);

            // Collapsed, unlike Hidden, takes no layout space, so each row is removed from the
            // layout until a caller sets it to Visible.
            this.skvisible = Visibility.Collapsed;
            this.bavisible = Visibility.Collapsed;
            this.bkvisible = Visibility.Collapsed;
            this.lfvisible = Visibility.Collapsed;
            this.alahuzvisible = Visibility.Collapsed;
            this.osszvisible = Visibility.Collapsed;
        }
    }
}
