/*
 * Declares data shapes: ProductDisplay adds a type label and a quantity to the obratia product
 * record, and Lista1 and Lista2 are plain property bags.
 */
using System.Windows;
using obratia;

namespace ProductPlugin
{
    public class PluginBootstrap
    {
    }
    public class ProductDisplay : ProductMaster
    {
        /// <summary>
        /// Type 0 maps to the first label, and any other value, including a negative one, maps to
        /// the second.
        /// </summary>
        public string Tipus     { get { return kvtdtorzstipus == 0 ? "Mozgóbér" : "Berendezés"; } }
        public double mennyiseg { get; set; }
    }

    public class Lista1
    {
        public string kvtdtorzskod { get; set; }
        public string nev { get; set; }
        public decimal egysegar { get; set; }
        public decimal mennyi { get; set; }
    }
    public class Lista2
    {
        public int partnerid { get; set; }
        public int kipont { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public decimal mennyi { get; set; }
    }
}
