using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace obratia
{
    /// <summary>
    /// Node of the document tree (torzsadatok.Dokumentumok/DokumentumFa). tipus: 0 main category, 1 subcategory,
    /// 2 year, 3 document, 4 partner, 5 stored file; foid is the main category's id on every level.
    /// </summary>
    public class dokTreeAdat
    {
        public int foid { get; set; }
        public int id { get; set; }
        public short ev { get; set; }
        public int biztipid { get; set; }
        public int bszam { get; set; }
        public int partnerid { get; set; }
        public Guid dokguid { get; set; }
        public int dokid { get; set; }
        public string Name { get; set; }
        public BitmapSource imgsource { get; set; }
        public short tipus { get; set; }
        public List<dokTreeAdat> Children { get; set; }
    }

    /// <summary>
    /// A stored document with its category, as DokumentumNewOrModi saves it; kategoriaid_old is
    /// the category before the edit.
    /// </summary>
    public class dokdisplayseged
    {
        public short ev { get; set; }
        public int biztipid { get; set; }
        public int bszam { get; set; }
        public int partnerid { get; set; }
        public int dokid { get; set; }
        public Guid dokguid { get; set; }
        public string doknev { get; set; }
        public string dokmegjegyzes { get; set; }
        public int kategoriaid { get; set; }
        public int kategoriaid_old { get; set; }
    }
}
