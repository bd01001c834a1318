using System.Collections.Generic;
using System.Drawing;

namespace kalmarcs
{
    /// <summary>
    /// The working font of a report: typeface name, size in points, colour and style code
    /// (0 plain, 1 italic, 2 bold, 3 bold italic).
    /// </summary>
    public class TMFont
    {
        public string Font_nev = "Arial";
        public int Font_meret = 8;
        public Color Font_color = Color.Black;
        public int Font_stilus = 0;
    }

    /// <summary>
    /// One table row definition: per column text, header text, width in percent of the table,
    /// computed width, alignment (0 left, 1 centre, 2 right) and font overrides, plus the row's
    /// own defaults.
    /// </summary>
    public class TPdfRowDef
    {
        public string[] adat = new string[kprint.pdfreport.MaxOszlop];
        public string[] fejlecadat = new string[kprint.pdfreport.MaxOszlop];
        public double[] szelesseg = new double[kprint.pdfreport.MaxOszlop];
        public double[] sz = new double[kprint.pdfreport.MaxOszlop];
        public int[] igazitas = new int[kprint.pdfreport.MaxOszlop];
        public int[] cfontsize = new int[kprint.pdfreport.MaxOszlop];
        public int[] cfontsstyle = new int[kprint.pdfreport.MaxOszlop];
        public int[] cfejfontsize = new int[kprint.pdfreport.MaxOszlop];
        public int[] cfejfontsstyle = new int[kprint.pdfreport.MaxOszlop];
        public int oszlopokszama;
        public double balmargo;
        public double tsz;
        public double tablaszelesseg = 100;
        public int fontsize = 8;
        public int fontstyle;
        public int fejfontsize = 8;
        public int fejfontstyle;
        public bool fejlecalavonal;
        public bool fejlecujoldalon;

        public TPdfRowDef()
        {
            for (int i = 0; i < kprint.pdfreport.MaxOszlop; i++)
            {
                adat[i] = "";
                fejlecadat[i] = "";
                cfontsstyle[i] = -1;
                cfejfontsstyle[i] = -1;
            }
        }
    }

    /// <summary>
    /// The title block of a list: company, registered user, date, list name, table count and the
    /// filter lines printed under it.
    /// </summary>
    public class TFoFejlecDef
    {
        public string cegnev, regfelh, datum, listanev, tablak;
        public List<string> szurok = new List<string>();

        public TFoFejlecDef(string cegnev, string regfelh)
        {
            this.cegnev = cegnev;
            this.regfelh = regfelh;
            datum = string.Empty;
            listanev = string.Empty;
            tablak = string.Empty;
        }
    }
}
