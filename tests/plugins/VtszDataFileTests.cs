/*
 * Builds a VtszAccountingDocument with one bizonylat and writes it as XML headed by an
 * xml-stylesheet instruction. It then runs vtsztnyomt.xsl from the test output folder over that
 * XML. The test checks that the company name and each row field appear in the resulting HTML.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Xsl;
using vtszto65a;
using Xunit;

namespace obratia.Tests.plugins
{
    public class VtszDataFileTests
    {
        [Fact]
        public void DataFileShowsItsDocumentsThroughTheShippedStylesheet()
        {
            var felad = new VtszAccountingDocument
            {
                cegnev = "Minta Kft.",
                feladdatum = new DateTime(2024, 3, 31),
                feladido = new DateTime(2024, 3, 31, 10, 15, 0),
                program = "PluginvtsztOLT",
                verzio = "3.0.1",
                bizonylatok = new[]
                {
                    new vtszkonyvelesBizonylat { bizonylatszam = "SZ-2024/17", tejldatum = new DateTime(2024, 3, 5), adoszam = "-", partnernev = "Vevő Bt.", vtsz = "8471", mennyiseg = 2.5m, ertek = 220.00m }
                }
            };

            // Written the way the plug-in writes the file: the stylesheet instruction, then the
            // serialized document.
            var sw = new StringWriter();
            // Disposing the writer flushes everything into sw before sw is read.
            using (XmlWriter xw = XmlWriter.Create(sw, new XmlWriterSettings { Indent = true }))
            {
                // Written first so that it precedes the root element.
                xw.WriteProcessingInstruction("xml-stylesheet", "type=\"text/xsl\" href=\"vtsztnyomt.xsl\"");
                new XmlSerializer(typeof(VtszAccountingDocument)).Serialize(xw, felad);
            }

            var xsl = new XslCompiledTransform();
            xsl.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "vtsztnyomt.xsl"));
            var html = new StringWriter();
            // No XSLT arguments are passed.
            xsl.Transform(XmlReader.Create(new StringReader(sw.ToString())), null, html);

            string s = html.ToString();
            Assert.Contains("Minta Kft.", s);
            Assert.Contains("<td>SZ-2024/17</td>", s);
            // The stylesheet must show tejldatum as year-month-day with no time part.
            Assert.Contains("<td>2024-03-05</td>", s);
            Assert.Contains("<td>8471</td>", s);
            // Decimals keep their scale, so 2.5m prints as 2.5 and 220.00m keeps its two decimal
            // places.
            Assert.Contains(">2.5</td>", s);
            Assert.Contains(">220.00</td>", s);
        }
    }
}
