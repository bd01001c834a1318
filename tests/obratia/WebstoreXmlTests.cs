/*
 * Parses a sample webstore invoice with XmlSerializer and writes it back through Utf8StringWriter.
 * It then parses that output again and checks that the header attributes, enum values, payment
 * fields, buyer and single line item survive both passes.
 */
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Xunit;
using obratia.webstore;

namespace obratia.Tests.obratia
{
    public class WebstoreXmlTests
    {
        [Fact]
        public void WebstoreInvoiceReadsAndWritesBackTheSameShape()
        {
            string xml = "<bizonylat><fejlec><bizonylatinfo>"
                + "<bizonylatipuskod metod=\"tavszamla\" szamlatipusa=\"eu\">12</bizonylatipuskod>"
                + "<artipuskod>4</artipuskod><devizatip>huf</devizatip><fizmodkod>2</fizmodkod><megjegyzes>m</megjegyzes>"
                + "<kialldatum>2024-03-05</kialldatum><teljdatum>2024-03-04</teljdatum><fizhatarido>2024-03-20</fizhatarido></bizonylatinfo>"
                + "<vevo><nev partnerkod=\"W77\">Kiss Kft</nev><adoszam>12345678-2-41</adoszam><cim><irszam>1111</irszam><telepules>Budapest</telepules></cim></vevo></fejlec>"
                + "<tetelek><tetel><termekid kodtipus=\"kulso2\">A-1</termekid><menny>2</menny><mennyegys>db</mennyegys>"
                + "<nettoar>1000</nettoar><afaszazalek>27</afaszazalek><engedmeny>0</engedmeny></tetel></tetelek></bizonylat>";
            XmlSerializer ser = new XmlSerializer(typeof(webstore.bizonylat));
            // The first pass reads the handwritten XML.
            webstore.bizonylat b = (webstore.bizonylat)ser.Deserialize(new StringReader(xml));
            StringWriter w = new Utf8StringWriter();
            ser.Serialize(w, b);
            // The second Deserialize reads the serializer's own output, so a field that writes in
            // a shape it cannot read back fails the asserts below.
            b = (webstore.bizonylat)ser.Deserialize(new StringReader(w.ToString()));

            // bizonylatipuskod carries its number in Value and its two attributes as enum members.
            Assert.Equal(12L, b.fejlec.bizonylatinfo.bizonylatipuskod.Value);
            Assert.Equal(bizonylatFejlecBizonylatinfoBizonylatipuskodMetod.tavszamla, b.fejlec.bizonylatinfo.bizonylatipuskod.metod);
            Assert.Equal(bizonylatFejlecBizonylatinfoBizonylatipuskodSzamlatipusa.eu, b.fejlec.bizonylatinfo.bizonylatipuskod.szamlatipusa);
            // fizmodkod is compared as an unsigned value, hence 2u.
            Assert.Equal(2u, b.fejlec.bizonylatinfo.fizmodkod);
            Assert.Equal(new System.DateTime(2024, 3, 20), b.fejlec.bizonylatinfo.fizhatarido);
            Assert.Equal("W77", b.fejlec.vevo.nev.partnerkod);
            Assert.Equal("Kiss Kft", b.fejlec.vevo.nev.Value);
            Assert.Equal("Budapest", b.fejlec.vevo.cim.telepules);
            // Single also fails the test if the round trip added or dropped a line item.
            bizonylatTetel t = b.tetelek.Single();
            Assert.Equal(bizonylatTetelTermekidKodtipus.kulso2, t.termekid.kodtipus);
            Assert.Equal("A-1", t.termekid.Value);
            // The expected total traces as 2 × 1000 × (1 + 0/100) × (1 + 27/100) = 2000 × 1.27 =
            // 2540, so it holds only if these divisions keep their fractions.
            Assert.Equal(2540m, t.menny * t.nettoar * (1 + t.engedmeny / 100) * (1 + t.afaszazalek / 100));
        }
    }
}
