using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using navonline;
using navonline30;
using Org.BouncyCastle.Crypto.Digests;
using Xunit;

namespace obratia.Tests.obratia
{
    public class NavOnlineTests
    {
        /// <summary>
        /// The XML namespaces of the 3.0 request and data schemas, used to find elements in the
        /// written XML.
        /// </summary>
        static readonly XNamespace Common = "http://schemas.nav.gov.hu/NTCA/1.0/common";
        static readonly XNamespace Api = "http://schemas.nav.gov.hu/OSA/3.0/api";
        static readonly XNamespace Data = "http://schemas.nav.gov.hu/OSA/3.0/data";
        static readonly XNamespace Base = "http://schemas.nav.gov.hu/OSA/3.0/base";

        /// <summary>
        /// Computes SHA3-512 of the UTF-8 bytes as 128 upper-case hex digits, using BouncyCastle so
        /// that the expected signature is computed apart from the client.
        /// </summary>
        static string Sha3(string s)
        {
            var d = new Sha3Digest(512);
            byte[] b = Encoding.UTF8.GetBytes(s);
            d.BlockUpdate(b, 0, b.Length);
            byte[] o = new byte[64];
            d.DoFinal(o, 0);
            return string.Concat(o.Select(x => x.ToString("X2")));
        }

        [Fact]
        public void ManageInvoiceRequestIsSignedPerV30Spec()
        {
            // Nothing listens on port 1: the post fails, the signed request is kept.
            var c = new onlineinvoice { baseurl = "http://127.0.0.1:1/", username = "user", password = "secret", key = "sign-key-0123456", keyexch = "exch-key-0123456", taxnumber = "11111111", token = "tok" };
            // The invoice content is Base64 of a minimal XML; the same string goes into the
            // signature hash.
            string b64 = onlineinvoice.Base64Encode("<InvoiceData/>");
            // Operation code 2 is sent as STORNO, as the last assertion checks; the post must fail
            // and leave LastError set.
            Assert.False(c.PostInvoice(b64, 2));
            Assert.NotNull(c.LastError);

            // c.request still holds the request body that was built before the post failed.
            XElement r = XDocument.Parse(c.request).Root;
            Assert.Equal(Api + "ManageInvoiceRequest", r.Name);
            string requestId = (string)r.Element(Common + "header").Element(Common + "requestId");
            // Keeps the first 14 digits of the timestamp, year through seconds, and drops the
            // separators and fractions; this is the form used in the signature.
            string ts = new string(((string)r.Element(Common + "header").Element(Common + "timestamp")).Where(char.IsDigit).Take(14).ToArray());
            XElement user = r.Element(Common + "user");
            // The expected signature is SHA3-512 over the requestId, the 14-digit timestamp and
            // the signing key, followed by the SHA3-512 of the operation name plus the Base64
            // invoice. It must equal requestSignature exactly, hex case included.
            string expected = Sha3(requestId + ts + "sign-key-0123456" + Sha3("STORNO" + b64));
            Assert.Equal(expected, (string)user.Element(Common + "requestSignature"));
            // passwordHash is plain SHA-512 of the password in upper-case hex, not SHA3.
            string pwd = string.Concat(SHA512.Create().ComputeHash(Encoding.UTF8.GetBytes("secret")).Select(x => x.ToString("X2")));
            Assert.Equal(pwd, (string)user.Element(Common + "passwordHash"));
            Assert.Equal("STORNO", (string)r.Descendants(Api + "invoiceOperation").Last());
        }

        // Starts the stand-in on a free 127.0.0.1 port with one technical user; returns the
        // program's client set up as torzsadatok sets it.
        static onlineinvoice StartStandIn(StandIn.NavOnlineServer server)
        {
            // Appends the service path to a free local prefix; the same URL then becomes the
            // client's baseurl.
            string url = ServicesTests.FreePrefix() + "invoiceService/v3/";
            server.AddUser("user", "secret", "11111111", "sign-key-0123456", "exch-key-0123456");
            server.Start(url);
            return new onlineinvoice { baseurl = url, username = "user", password = "secret", key = "sign-key-0123456", keyexch = "exch-key-0123456", taxnumber = "11111111", softwareId = "HU11111111-0000001", softwareOperation = "LOCAL_SOFTWARE" };
        }

        /// <summary>
        /// Serializes an InvoiceData holding only the number and an empty invoiceMain, then encodes
        /// it as Base64, the form PostInvoice takes.
        /// </summary>
        static string InvoiceBase64(string number)
        {
            var sw = new StringWriter();
            new XmlSerializer(typeof(InvoiceData)).Serialize(sw, new InvoiceData { invoiceNumber = number, invoiceMain = new InvoiceMainType() });
            return onlineinvoice.Base64Encode(sw.ToString());
        }

        [Fact]
        public void InvoiceSentAndItsStatusReadAgainstStandIn()
        {
            var server = new StandIn.NavOnlineServer();
            var c = StartStandIn(server);
            try
            {
                // As torzsadatok.Navonlinepost sends it and Navonlineszamlastatuszlekerdez reads it.
                Assert.True(c.GetToken(), c.LastError);
                // GetToken must leave a non-blank token, which PostInvoice then uses.
                Assert.False(string.IsNullOrWhiteSpace(c.token));
                Assert.True(c.PostInvoice(InvoiceBase64("A1"), 0), c.LastError);
                // The transaction id comes from the post's response in InvResponse.
                Assert.True(c.GetStatus(c.InvResponse.transactionId), c.LastError);
                Assert.Equal("VALID", c.StatusResponse.processingResults.processingResult.invoiceStatus);

                // The token is used up: a second post is refused with NAV's error result.
                Assert.False(c.PostInvoice(InvoiceBase64("A1"), 0));
                // The refused post's detail is read from ErrorResponse.
                Assert.Equal("INVALID_EXCHANGE_TOKEN", c.ErrorResponse.result.errorCode);
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void PostedInvoiceFoundByNumberAndItsTransactionIdReadBack()
        {
            var server = new StandIn.NavOnlineServer();
            var c = StartStandIn(server);
            try
            {
                // As torzsadatok.Navonlinepost checks before posting and, when NAV holds the
                // invoice, reads its transaction id back instead.
                Assert.True(c.CheckInv("A1", "", ""), c.LastError);
                Assert.False(c.checkdata.invoiceCheckResult);
                Assert.True(c.GetToken(), c.LastError);
                Assert.True(c.PostInvoice(InvoiceBase64("A1"), 0), c.LastError);
                Assert.True(c.CheckInv("A1", "", ""), c.LastError);
                Assert.True(c.checkdata.invoiceCheckResult);
                Assert.True(c.GetInvOutbund("A1"), c.LastError);
                // The transaction id in the read-back audit data must be the one the post
                // returned.
                Assert.Equal(c.InvResponse.transactionId, c.invoice.invoiceDataResult.auditData.transactionId);
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void TaxpayerOfKnownAndUnknownTaxNumber()
        {
            var server = new StandIn.NavOnlineServer();
            // Registers 12345676, a number that passes TaxNumberCDVCheck below, with a name, short
            // name and address parts.
            server.AddTaxpayer("12345676", "Minta Kereskedelmi Korlátolt Felelősségű Társaság", "Minta Kft.", "1011", "Budapest", "Fő", "utca", "1");
            var c = StartStandIn(server);
            try
            {
                // As partnerPopup asks with the first 8 characters and reads the answer.
                Assert.True(c.GetTaxnumberinfo("12345676-2-41".Substring(0, 8)), c.LastError);
                Assert.True(c.TaxResponse.taxpayerValidity);
                Assert.Equal("Minta Kft.", c.TaxResponse.taxpayerData.taxpayerShortName);
                TaxpayerAddressItemType ad = c.TaxResponse.taxpayerData.taxpayerAddressList.taxpayerAddressItem;
                Assert.Equal("01", ad.taxpayerAddressType);
                Assert.Equal(new[] { "1011", "Budapest", "Fő" }, new[] { ad.taxpayerAddress.postalCode, ad.taxpayerAddress.city, ad.taxpayerAddress.streetName });

                // An unknown number is still answered without error, with taxpayerValidity false.
                Assert.True(c.GetTaxnumberinfo("87654321"), c.LastError);
                Assert.False(c.TaxResponse.taxpayerValidity);
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void TaxNumberCheckDigit()
        {
            // 12345678 differs from the passing number only in its eighth digit; an empty string
            // gives false rather than an exception.
            Assert.True(onlineinvoice.TaxNumberCDVCheck("12345676-2-41"));
            Assert.False(onlineinvoice.TaxNumberCDVCheck("12345678-2-41"));
            Assert.False(onlineinvoice.TaxNumberCDVCheck(""));
        }

        [Fact]
        public void InvoiceDataSerializesInV30Namespaces()
        {
            var tax = new CustomerTaxNumberType { taxpayerId = "12345676", groupMemberTaxNumber = new TaxNumberType { taxpayerId = "11111111" } };
            var head = new InvoiceHeadType
            {
                supplierInfo = new SupplierInfoType { supplierTaxNumber = new TaxNumberType { taxpayerId = "11111111" }, supplierAddress = new AddressType { Item = new DetailedAddressType { city = "Budapest" } } },
                customerInfo = new CustomerInfoType { customerVatData = new CustomerVatDataType { Item = tax, ItemElementName = ItemChoiceType.customerTaxNumber } },
                invoiceDetail = new InvoiceDetailType(),
            };
            var line = new LineType { lineNumber = "1", Item = new LineAmountsNormalType { lineVatRate = new VatRateType() } };
            // Getvatratetype fills lineVatRate; with 27 passed, vatPercentage becomes 0.27, as the
            // last assertion checks.
            new onlineinvoice().Getvatratetype(((LineAmountsNormalType)line.Item).lineVatRate, "", 0, 27, null);
            var data = new InvoiceData
            {
                invoiceNumber = "A1",
                invoiceIssueDate = new DateTime(2024, 5, 6),
                invoiceMain = new InvoiceMainType { Items = new[] { new InvoiceType { invoiceHead = head, invoiceLines = new LinesType { line = new[] { line } } } } },
            };
            // As CreateNavOnlineXml30 writes it.
            var ser = new XmlSerializer(typeof(InvoiceData), "http://online-szamla.nav.gov.hu/api/v1/invoice/base");
            string xml;
            using (var output = new global::navxml.StringWriterUtf8())
            using (XmlWriter writer = XmlWriter.Create(output))
            {
                ser.Serialize(writer, data);
                writer.Flush();
                // clearxsi removes the XMLSchema-instance declaration from the serialized text.
                xml = new onlineinvoice().clearxsi(output.ToString());
            }
            Assert.DoesNotContain("XMLSchema-instance", xml);
            XElement root = XDocument.Parse(xml).Root;
            Assert.Equal(Data + "InvoiceData", root.Name);
            // The issue date is written with no time part.
            Assert.Equal("2024-05-06", (string)root.Element(Data + "invoiceIssueDate"));
            XElement h = root.Element(Data + "invoiceMain").Element(Data + "invoice").Element(Data + "invoiceHead");
            XElement supplier = h.Element(Data + "supplierInfo");
            // taxpayerId is in the base namespace even under data elements, while
            // groupMemberTaxNumber stays in the data namespace.
            Assert.Equal("11111111", (string)supplier.Element(Data + "supplierTaxNumber").Element(Base + "taxpayerId"));
            Assert.Equal("Budapest", (string)supplier.Element(Data + "supplierAddress").Element(Base + "detailedAddress").Element(Base + "city"));
            XElement ctn = h.Element(Data + "customerInfo").Element(Data + "customerVatData").Element(Data + "customerTaxNumber");
            Assert.Equal("12345676", (string)ctn.Element(Base + "taxpayerId"));
            Assert.Equal("11111111", (string)ctn.Element(Data + "groupMemberTaxNumber").Element(Base + "taxpayerId"));
            Assert.Equal(0.27M, (decimal)root.Descendants(Data + "vatPercentage").Single());
        }
    }
}
