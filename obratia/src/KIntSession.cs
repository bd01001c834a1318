/*
 * Defines small data-holder classes, a key/value list that converts to and from a compact XML
 * string, and an extension that flattens an exception chain into text. metatipuslista keeps its
 * entries in mlista: reading xmlstring serializes them, and assigning xmlstring replaces them. The
 * remaining classes add display or working fields to their base types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Data.SqlClient;
using System.IO.Ports;
using System.ServiceModel;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Interop;
using System.Windows.Forms;
using System.Data;
using System.Xml.Linq;
using Microsoft.Win32;

namespace obratia
{
    public class metatipuslista
    {
        /// <summary>
        /// Created in the constructor and never null afterwards, which XmlToLista relies on when it
        /// calls Clear.
        /// </summary>
        public List<metatipuslistaelem> mlista;

        public string xmlstring
        {
            // Each read builds a fresh string from the current list, so later edits to mlista show
            // up on the next read.
            get {return ListaToXml(); }
            set { XmlToLista(value); }
        }

        /// <summary>
        /// Writes one e element under an m root for each entry. Entries whose Value is null or
        /// whitespace are skipped, so they do not survive a round trip. For example, Key a, Value
        /// x, Default true gives e with k="a" v="x" d="1".
        /// </summary>
        string ListaToXml()
        {
            XElement metaadatokroot = XElement.Parse("<m></m>");

            foreach (var k in mlista)
            {
                if (!string.IsNullOrWhiteSpace(k.Value))
                {
                    XElement kulcserteklem = new XElement("e", new XAttribute("k", k.Key), new XAttribute("v", k.Value), new XAttribute("d", k.Default ? "1" : "0"));
                    metaadatokroot.Add(kulcserteklem);
                }
            }
            return metaadatokroot.ToString();
        }

        /// <summary>
        /// Clears the list before parsing. Any failure is swallowed, including malformed XML or a
        /// missing k, v or d attribute. In that case the list stays empty or keeps only the entries
        /// read before the failure.
        /// </summary>
        void XmlToLista(string xml)
        {
            try
            {
                mlista.Clear();
                XElement metaadatokroot = XElement.Parse(xml);

                var ekulcserteklemek = metaadatokroot.Elements("e").Select(b => b);

                // Sorrend numbers entries from 1 in document order. Three e elements get 1, 2 and
                // 3.
                int sorrend = 1;
                foreach (var ekulcserteklem in ekulcserteklemek)
                {
                    metatipuslistaelem ml = new metatipuslistaelem();
                    ml.Sorrend=sorrend++;
                    ml.Key=ekulcserteklem.Attribute("k").Value;
                    ml.Value= ekulcserteklem.Attribute("v").Value;
                    // Only the exact text "1" gives true. Any other value gives false.
                    ml.Default=ekulcserteklem.Attribute("d").Value=="1";
                    mlista.Add(ml);
                }
            }
            catch
            {
            }
        }

        public metatipuslista()
            : base()
        {
            mlista = new List<metatipuslistaelem>();
        }
    }

    public class CrmobjectDisplay : crmobject
    {
        public string pnev { get; set; }
        public List<crmtipusok> crmtipusok { get; set; }
        public string crmtipusnev { get; set; }
        public string bszamstr { get; set; }
        public string felelosnev { get; set; }
        public string statusznev { get; set; }
        public string metaadatok { get; set; }

        public CrmobjectDisplay() : base()
        {
        }
    }

    public class webxmlimportdisplay : xmlsetlocal
    {
        public webstore.bizonylat biz { get; set; }
        public string biznev { get; set; }
        public string fiznev { get; set; }
        public string pnev { get; set; }
        public double bruttovegosszeg { get; set; }
        public string devrovnev { get; set; }
        public DateTime bizkelt { get; set; }
        public string statuszstring { get; set; }
        public bool jel { get; set; }

        public webxmlimportdisplay() : base()
        {

        }
    }

    public class kvtdtetelmegj
    {
        public string kvtdtorzskod { get; set; }
        public string tnev { get; set; }
        public string kvtdtorzsmegyseg { get; set; }
        public decimal kvtdtorzsegysegar { get; set; }
        public decimal mennyiseg { get; set; }

        public kvtdtetelmegj() : base()
        {

        }
    }

    public static class ExceptionExtensions
    {
        /// <summary>
        /// Walks from the outer exception through each InnerException. For each one it writes the
        /// type, message, stack trace and a blank line. A null argument returns an empty string.
        /// </summary>
        public static string ToMessageAndCompleteStacktrace(this Exception exception)
        {
            Exception exc = exception;
            StringBuilder sb = new StringBuilder();
            while (exc != null)
            {
                sb.AppendLine("TYPE: " + exc.GetType().FullName);
                sb.AppendLine("MESSAGE: " + exc.Message);
                sb.AppendLine("STACKTRACE:");
                sb.AppendLine(exc.StackTrace);
                sb.AppendLine();
                exc = exc.InnerException;
            }
            return sb.ToString();
        }
    }

    public class helyesorokosszeszed
    {
        public bool szazezer { get; set; }
        public bool withoutmaster { get; set; }
        public string elozomodosito { get; set; }
        public int sorok { get; set; }
        public int sorszam { get; set; }
        public string originalInvoiceNumber { get; set; }

        /// <summary>
        /// Starts with no rows counted and numbering at 1.
        /// </summary>
        public helyesorokosszeszed()
        {
            szazezer = false;
            withoutmaster = true;
            sorok = 0;
            sorszam = 1;
        }
    }

    public class backuprestoredata
    {
        public string muvelet { get; set; }
        public DateTime idopont { get; set; }
        public string felhasznalo { get; set; }

        public backuprestoredata()
        {

        }
    }

    public class navegysegdispl : navegyseg
    {
        public string displ { get; set; }
        public string knev { get; set; }

        public navegysegdispl() : base()
        {

        }
    }
}
