/*
 * Checks two mirira pieces. The postal-code lookup returns the settlement for a known code and an
 * empty string for an unknown one. For the bookkeeping export, a konyveles object is serialized to
 * XML and read back to check the element names of the partner data.
 */
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using mirira;
using navxml;
using Xunit;

namespace obratia.Tests.mirira
{
    public class MiriraTests
    {
        [Fact]
        public void PostalCodeGivesSettlement()
        {
            var d = new PostalCodeDirectory();
            Assert.Equal("Aba", d.keres("8128"));
            Assert.Equal(string.Empty, d.keres("0000"));
        }

        [Fact]
        public void BookkeepingExportReadsBackAsXml()
        {
            // Written as the plug-in's export writes it (fenradorloading.cs): serialized, then the
            // root's xsi and xsd declarations removed (Mono writes them in the other order).
            konyveles felado = new konyveles();
            konyvelesBizonylat b = new konyvelesBizonylat();
            b.bizonylatszam = "SZ-2024/00017";
            b.partneradat = new konyvelesBizonylatPartneradat();
            b.partneradat.Name = "Árvíztűrő Bt";
            b.partneradat.SecondaryName = "Győr";
            b.partneradat.adoszam = "22222222-1-41";
            b.partneradat.EuTaxNumber = "HU22222222";
            b.partneradat.BankAccountNumber = "11773016-00000000";
            felado.bizonylat = new[] { b };
            string s;
            using (StringWriterUtf8 utf8 = new StringWriterUtf8())
            {
                // The XmlWriter is disposed before the text is read, so everything it wrote is in
                // utf8.
                using (XmlWriter writer = XmlWriter.Create(utf8, new XmlWriterSettings { Indent = true }))
                    new XmlSerializer(typeof(konyveles)).Serialize(writer, felado);
                s = utf8.ToString();
            }
            // Each declaration is removed with its leading space and on its own, so the result
            // does not depend on the order in which the two declarations were written.
            s = s.Replace(" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"", "").Replace(" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"", "");

            // Single requires exactly one partneradat element. The element names differ from the
            // property names: SecondaryName is written as nev2, EuTaxNumber as euadoszam and
            // BankAccountNumber as bankszamlaszam.
            XElement p = XDocument.Parse(s).Descendants("partneradat").Single();
            Assert.Equal("Győr", (string)p.Element("nev2"));
            Assert.Equal("22222222-1-41", (string)p.Element("adoszam"));
            Assert.Equal("HU22222222", (string)p.Element("euadoszam"));
            Assert.Equal("11773016-00000000", (string)p.Element("bankszamlaszam"));
        }
    }
}
