using System;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

namespace obratia
{
    /// <summary>
    /// One ledger record of the bookkeeping transfer; the S.. fields are the record positions of
    /// the bookkeeping program (S05 month, S10 day, S20 side, S25 sub-account, S27 account, S30
    /// collector, S35 voucher number, S45 note, S55 VAT rate, S60 gross, S65 net, S70 VAT, S75
    /// partner text, S85 due date).
    /// </summary>
    public class TWin32Tetel
    {
        public int tip;
        public short S05;
        public short S10;
        public string S20 = string.Empty;
        public string S25 = string.Empty;
        public string S27 = string.Empty;
        public string S30 = string.Empty;
        public string S35 = string.Empty;
        public string S45 = string.Empty;
        public double S55;
        public double S60;
        public double S65;
        public double S70;
        public string S75 = string.Empty;
        public DateTime S85;
        public DateTime Afadat;
        public int afatipid;
        public string afanev = string.Empty;
        public string afakod = string.Empty;
        public string Devtip = string.Empty;
        public string Devbank = string.Empty;
        public string Devarf = string.Empty;
        public double Arfolyam;
        public double Devertek;
        public double Devnetto;
        public double Devafa;
    }

    /// <summary>
    /// Bookkeeping transfer file: the vouchers (xmlbizonylat) with their ledger records (a, added
    /// by xmladd), written to the file by Save.
    /// </summary>
    public class TWin32Felad
    {
        public TWin32Tetel a;
        private string fajlnev;
        private XElement gyoker;
        private XElement aktbiz;
        private tbizadat aktbizadat;

        /// <summary>
        /// ujfajl: true starts an empty file, false appends to the vouchers already in the file.
        /// </summary>
        public TWin32Felad(string fajlnev, string cegnev, bool ujfajl)
        {
            this.fajlnev = fajlnev;
            a = new TWin32Tetel();
            if (!ujfajl && File.Exists(fajlnev))
                gyoker = XDocument.Load(fajlnev).Root;
            else
                gyoker = new XElement("feladas", new XAttribute("ceg", cegnev ?? string.Empty));
        }

        /// <summary>
        /// Opens the voucher of biz; the records added after it go under it.
        /// </summary>
        public void xmlbizonylat(tbizadat biz, int biztip)
        {
            aktbizadat = biz;
            aktbiz = new XElement("bizonylat",
                new XAttribute("tipus", biztip),
                new XElement("bszamstr", biz.fejlec.bszamstr ?? string.Empty),
                new XElement("bizkelt", Ertek(biz.fejlec.bizkelt)),
                new XElement("teljdat", Ertek(biz.fejlec.teljdat)),
                new XElement("partner", biz.partner.nev1 ?? string.Empty));
            gyoker.Add(aktbiz);
        }

        /// <summary>
        /// Adds the record in a to the voucher of biz (opened now if it is not the current one)
        /// and starts a new empty record.
        /// </summary>
        public void xmladd(tbizadat biz)
        {
            if (aktbiz == null || aktbizadat != biz) xmlbizonylat(biz, a.tip);
            XElement tetel = new XElement("tetel");
            foreach (var mezo in typeof(TWin32Tetel).GetFields())
                tetel.Add(new XElement(mezo.Name, Ertek(mezo.GetValue(a))));
            aktbiz.Add(tetel);
            a = new TWin32Tetel();
        }

        public void Save()
        {
            new XDocument(new XDeclaration("1.0", "utf-8", null), gyoker).Save(fajlnev);
        }

        private static string Ertek(object o)
        {
            if (o is DateTime) return ((DateTime)o).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            return Convert.ToString(o, CultureInfo.InvariantCulture) ?? string.Empty;
        }
    }
}
