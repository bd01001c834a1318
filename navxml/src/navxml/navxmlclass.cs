/*
 * Builds a batch of invoice objects in memory, writes them to disk as one indented XML document,
 * checks that file against the bundled schema, and provides temp-folder and zip helpers for
 * packaging the output. The usual order is to set filename, create each invoice with
 * NewSzamla_tipus, fill it, add it with szamlaaddd, call Veglegesit to write the file, then call
 * Validate, which rereads the same filename. Problems from both writing and validation are
 * appended to the shared err string, which is never cleared here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace navxml
{
    public class navxmlclass
    {
        public szamlak_tipus szamlakroot;
        /// <summary>
        /// Invoices collected so far; Veglegesit copies them into an array, so invoices added
        /// afterwards are only written by a later Veglegesit call.
        /// </summary>
        public List<szamla_tipus> szamlak;
        public string filename;
        public string err;
        // Schema Validate checks against: the szamla.xsd shipped beside navxml.dll; NAVXSD is the
        // NAV web address of the original schema.
        public string xsdfile;
        public const string NAVXSD = "http://schemas.nav.gov.hu/2013/szamla/1.0/szamla.xsd";

        public navxmlclass()
        {
            szamlakroot = new szamlak_tipus();
            szamlak = new List<szamla_tipus>();
            filename = string.Empty;
            err = string.Empty;
            xsdfile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "szamla.xsd");
        }

        /// <summary>
        /// Stamps the root with today's date, serializes every collected invoice to filename, and
        /// returns false only if serialization itself throws; a failed file write still returns
        /// true and only adds a line to err.
        /// </summary>
        public Boolean Veglegesit()
        {
            try
            {
                szamlakroot.export_datuma = DateTime.Today;
                szamlakroot.szamla = szamlak.ToArray();


                var xdSettings = new System.Xml.XmlWriterSettings();
                xdSettings.Indent = true;
                XmlSerializer serializer = new XmlSerializer(typeof(szamlak_tipus));

                // The UTF-8 writer makes the XML declaration say utf-8 rather than the UTF-16 a
                // plain StringWriter would report.
                using (var stringWriter = new StringWriterUtf8())
                {
                    using (XmlWriter writer = XmlWriter.Create(stringWriter, xdSettings))
                    {
                        serializer.Serialize(writer, szamlakroot);

                        try
                        {
                            File.WriteAllText(filename, stringWriter.ToString());
                        }
                        catch
                        {
                            err += "no file write N55" + Environment.NewLine;
                        }
                    }
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        public void szamlaaddd(szamla_tipus sz)
        {
            szamlak.Add(sz);
        }

        /// <summary>
        /// Returns an invoice whose nested objects are all created, with afacount tax rows and
        /// tetelcount line items already filled with empty objects, so callers can set fields
        /// without null checks; a count of 0 gives an empty array, and a negative count throws.
        /// </summary>
        public szamla_tipus NewSzamla_tipus(int afacount, int tetelcount)
        {
            szamla_tipus sz_tp = new szamla_tipus();

            sz_tp.fejlec = new fejlec_tipus();
            sz_tp.szamlakibocsato = new szamlakibocsato_tipus();
            sz_tp.szamlakibocsato.cim = new cim_tipus();
            sz_tp.vevo = new vevo_tipus();
            sz_tp.vevo.cim = new cim_tipus();
            sz_tp.zaradekok = new zaradekok_tipus();
            sz_tp.nem_kotelezo = new nem_kotelezo_tipus();

            sz_tp.osszesites = new osszesites_tipus();
            sz_tp.osszesites.vegosszeg = new vegosszeg_tipus();
            sz_tp.osszesites.afarovat = new afarovat_tipus[afacount];
            for (int i = 0; i < afacount; i++)
            {
                sz_tp.osszesites.afarovat[i] = new afarovat_tipus();
            }

            sz_tp.termek_szolgaltatas_tetelek = new termek_szolgaltatas_tetelek_tipus[tetelcount];
            for (int k = 0; k < tetelcount; k++)
            {
                sz_tp.termek_szolgaltatas_tetelek[k] = new termek_szolgaltatas_tetelek_tipus();
            }

            return sz_tp;

        }

        /// <summary>
        /// Returns true when the file has at least one schema error, with each message appended to
        /// err; load or schema-read failures throw instead of being reported.
        /// </summary>
        public Boolean Validate()
        {
            bool errors = false;

            var schemas = new System.Xml.Schema.XmlSchemaSet();
            schemas.Add("http://schemas.nav.gov.hu/2013/szamla", xsdfile);

            var readerSettings = new System.Xml.XmlReaderSettings();
            // Prohibiting DTDs and clearing the resolver stops the reader from fetching external
            // content while loading the file.
            readerSettings.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
            readerSettings.XmlResolver = null;
            readerSettings.IgnoreWhitespace = true;

            System.Xml.Linq.XDocument doc;
            using (var reader = XmlReader.Create(filename, readerSettings))
            {
                doc = System.Xml.Linq.XDocument.Load(reader);
            }

            doc.Validate(schemas, (o, e) =>
            {
                err += e.Message;
                errors = true;
            });

            return errors;
        }

        /// <summary>
        /// Example: initdir "C:\work" gives "C:\work\navxml\"; an empty initdir starts from the
        /// system temp path, and an existing folder has its files removed before reuse.
        /// </summary>
        public static string GetTmpPath(string initdir = "")
        {
            string tmppath = string.IsNullOrEmpty(initdir) ? Path.GetTempPath() : initdir;

            if (!(tmppath.Last() == '\\'))
                tmppath += "\\";

            string finaltmppath = tmppath + "navxml\\";

            if (!Directory.Exists(finaltmppath))
            {
                Directory.CreateDirectory(finaltmppath);
            }
            else
            {
                EmptyFolder(finaltmppath);
            }

            return finaltmppath;
        }

        /// <summary>
        /// Clears the read-only flag before each delete so such files do not make Delete throw;
        /// subfolders and their contents are left in place.
        /// </summary>
        public static void EmptyFolder(string tmppath)
        {

            DirectoryInfo directory = new DirectoryInfo(tmppath);
            foreach (FileInfo file in directory.GetFiles())
            {
                file.IsReadOnly = false;
                file.Delete();
            }
        }

        /// <summary>
        /// Zips the contents of tmppath into zipfilename with DotNetZip, returning false and the
        /// exception message, plus any inner message, in err on failure.
        /// </summary>
        public static bool SetZip(string tmppath, string zipfilename, out string err)
        {
            //zipp az osszes fajlt

            try
            {
                using (var package = new Ionic.Zip.ZipFile())
                {
                    package.AddDirectory(tmppath);
                    package.Save(zipfilename);
                    err = string.Empty;
                    return true;
                }

            }
            catch (Exception ex)
            {
                err = ex.Message
                    + (ex.InnerException != null
                        ? Environment.NewLine + ex.InnerException.Message + Environment.NewLine
                        : string.Empty);

                return false;
            }
        }

    }

    public class StringWriterUtf8 : StringWriter
    {
        public override System.Text.Encoding Encoding
        {
            get { return System.Text.Encoding.UTF8; }
        }
    }

}
