// NAV Online Invoice v3.0 client with the members the program uses: it posts NAV's public v3.0
// requests as XML to baseurl + operation (tokenExchange, manageInvoice, queryInvoiceCheck,
// queryInvoiceData, queryTransactionStatus, queryTaxpayer), signed as the v3.0 interface
// requires, and reads the answers into navonline30 classes. A method returns true when NAV
// answered funcCode OK; else ErrorResponse holds NAV's result (when it sent one) and LastError
// the reason.
namespace navonline
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Security.Cryptography;
    using System.Text;
    using System.Xml.Linq;
    using System.Xml.Serialization;
    using Org.BouncyCastle.Crypto.Digests;

    public class onlineinvoice
    {
        static readonly XNamespace Api = "http://schemas.nav.gov.hu/OSA/3.0/api";
        static readonly XNamespace Common = "http://schemas.nav.gov.hu/NTCA/1.0/common";

        public string baseurl;
        public string username;
        public string password;
        /// <summary>Signing key (aláírókulcs).</summary>
        public string key;
        /// <summary>Exchange key (cserekulcs): decrypts the exchange token.</summary>
        public string keyexch;
        public string taxnumber;
        public string softwareId;
        public string softwareName;
        public string softwareDevContact;
        public string softwareDevName;
        public string softwareMainVersion;
        public string softwareOperation;

        public string token;
        public string request;
        public string response;
        public string LastError;
        public navonline30.GeneralErrorResponse ErrorResponse;
        public navonline30.ManageInvoiceResponse InvResponse;
        public navonline30.QueryInvoiceCheckResponse checkdata;
        public navonline30.QueryInvoiceDataResponse invoice;
        public navonline30.QueryTransactionStatusResponse StatusResponse;
        public navonline30.QueryTaxpayerResponse TaxResponse;

        public bool GetToken()
        {
            token = null;
            navonline30.TokenExchangeResponse r = Post<navonline30.TokenExchangeResponse>("tokenExchange", new string[0]);
            if (r == null) return false;
            try
            {
                // The token comes AES-128-ECB encrypted with the exchange key.
                using (Aes aes = Aes.Create())
                {
                    aes.Mode = CipherMode.ECB;
                    aes.Padding = PaddingMode.PKCS7;
                    aes.Key = Encoding.UTF8.GetBytes(keyexch);
                    using (ICryptoTransform dec = aes.CreateDecryptor())
                        token = Encoding.UTF8.GetString(dec.TransformFinalBlock(r.encodedExchangeToken, 0, r.encodedExchangeToken.Length));
                }
                return true;
            }
            catch (Exception e)
            {
                LastError = GetExceptionMessages(e, "");
                return false;
            }
        }

        /// <summary>manageInvoice with one invoice; operation as Sztornoe gives it: 0 CREATE, 1 MODIFY, 2 STORNO.</summary>
        public bool PostInvoice(string invoicebase64, short operation)
        {
            string op = operation == 2 ? "STORNO" : operation == 1 ? "MODIFY" : "CREATE";
            InvResponse = Post<navonline30.ManageInvoiceResponse>("manageInvoice", new[] { Sha3512Hex(op + invoicebase64) },
                new XElement(Api + "exchangeToken", token),
                new XElement(Api + "invoiceOperations",
                    new XElement(Api + "compressedContent", false),
                    new XElement(Api + "invoiceOperation",
                        new XElement(Api + "index", 1),
                        new XElement(Api + "invoiceOperation", op),
                        new XElement(Api + "invoiceData", invoicebase64))));
            return InvResponse != null;
        }

        /// <summary>queryInvoiceCheck by number; an empty direction means OUTBOUND, an empty supplier tax number is left out.</summary>
        public bool CheckInv(string invoiceNumber, string invoiceDirection, string supplierTaxNumber)
        {
            checkdata = Post<navonline30.QueryInvoiceCheckResponse>("queryInvoiceCheck", new string[0],
                InvoiceNumberQuery(invoiceNumber, string.IsNullOrWhiteSpace(invoiceDirection) ? "OUTBOUND" : invoiceDirection,
                    string.IsNullOrWhiteSpace(supplierTaxNumber) ? null : new XElement(Api + "supplierTaxNumber", supplierTaxNumber)));
            return checkdata != null;
        }

        /// <summary>queryInvoiceData of an outbound invoice by number.</summary>
        public bool GetInvOutbund(string invoiceNumber)
        {
            invoice = Post<navonline30.QueryInvoiceDataResponse>("queryInvoiceData", new string[0], InvoiceNumberQuery(invoiceNumber, "OUTBOUND", null));
            return invoice != null;
        }

        /// <summary>queryTransactionStatus of a manageInvoice transaction.</summary>
        public bool GetStatus(string transactionId)
        {
            StatusResponse = Post<navonline30.QueryTransactionStatusResponse>("queryTransactionStatus", new string[0],
                new XElement(Api + "transactionId", transactionId));
            navonline30.ProcessingResultType pr = StatusResponse?.processingResults?.processingResult;
            // The program reads "VALID"/"NEW"/"INVALID" (torzsadatok.NavTranzakcio.cs: 4/5/6), which v3.0 never
            // sends (RECEIVED, PROCESSING, SAVED, DONE, ABORTED): unmapped, no invoice would leave
            // status 3. DONE (processed) is read as VALID, ABORTED (refused) as INVALID; the others
            // stay as sent, so the invoice is polled again. No v3.0 status stands for "NEW".
            if (pr != null && pr.invoiceStatus == "DONE") pr.invoiceStatus = "VALID";
            if (pr != null && pr.invoiceStatus == "ABORTED") pr.invoiceStatus = "INVALID";
            return StatusResponse != null;
        }

        /// <summary>queryTaxpayer by the 8-digit taxpayer id.</summary>
        public bool GetTaxnumberinfo(string taxNumber)
        {
            TaxResponse = Post<navonline30.QueryTaxpayerResponse>("queryTaxpayer", new string[0], new XElement(Api + "taxNumber", taxNumber));
            // partnerPopup shows and copies only an address of type "01", which v3.0 never sends (HQ,
            // SITE, BRANCH): the seat (HQ) is read as "01".
            navonline30.TaxpayerAddressItemType ad = TaxResponse?.taxpayerData?.taxpayerAddressList?.taxpayerAddressItem;
            if (ad != null && ad.taxpayerAddressType == "HQ") ad.taxpayerAddressType = "01";
            return TaxResponse != null;
        }

        /// <summary>
        /// Fills a VAT rate: a non-zero rate as vatPercentage (27 → 0.27), a zero rate as
        /// vatExemption: intra-EU supply (eutip 1) KBAET, third country (eutip 3) EAM, else TAM.
        /// altparxml and afatipusid are not read.
        /// </summary>
        public void Getvatratetype(navonline30.VatRateType vatrate, string altparxml, short eutip, double afa, int? afatipusid)
        {
            if (afa != 0)
            {
                vatrate.Item = Convert.ToDecimal(afa) / 100M;
                vatrate.ItemElementName = navonline30.ItemChoiceType2.vatPercentage;
                return;
            }
            navonline30.DetailedReasonType reason = new navonline30.DetailedReasonType();
            if (eutip == obratia.torzsadatok.eu_tipus.EUs_adószámos_adóalany) { reason.@case = "KBAET"; reason.reason = "Közösségen belüli adómentes termékértékesítés"; }
            else if (eutip == obratia.torzsadatok.eu_tipus.Kozossegen_kivuliAFA_33) { reason.@case = "EAM"; reason.reason = "Adómentes termékexport"; }
            else { reason.@case = "TAM"; reason.reason = "Tárgyi adómentes"; }
            vatrate.Item = reason;
            vatrate.ItemElementName = navonline30.ItemChoiceType2.vatExemption;
        }

        /// <summary>Drops the xsi/xsd namespace declarations XmlSerializer writes on the root.</summary>
        public string clearxsi(string xml)
        {
            return xml.Replace(" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"", "").Replace(" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"", "");
        }

        public static string Base64Encode(string plainText)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(plainText));
        }

        public static string GetExceptionMessages(Exception e, string msgs)
        {
            if (e == null) return msgs;
            msgs += (msgs.Length > 0 ? Environment.NewLine : "") + e.Message;
            return GetExceptionMessages(e.InnerException, msgs);
        }

        /// <summary>"VTSZ", "SZJ", … → the category; any other text → OTHER.</summary>
        public static navonline30.ProductCodeCategoryType GetProductCodeCategoryType30(string category)
        {
            navonline30.ProductCodeCategoryType r;
            return Enum.TryParse(category, true, out r) ? r : navonline30.ProductCodeCategoryType.OTHER;
        }

        /// <summary>A NAV unit code ("PIECE", "DAY", …) → the unit; any other text → OWN.</summary>
        public static navonline30.UnitOfMeasureType GetUnitOfMeasureType30(string unit)
        {
            navonline30.UnitOfMeasureType r;
            return Enum.TryParse(unit, true, out r) ? r : navonline30.UnitOfMeasureType.OWN;
        }

        /// <summary>
        /// Check digit of a Hungarian tax number (12345676, 12345676-2-41): the 8th digit is
        /// (10 - (9,7,3,1,9,7,3 · first seven digits) mod 10) mod 10.
        /// </summary>
        public static bool TaxNumberCDVCheck(string taxnumber)
        {
            string t = (taxnumber ?? "").Replace("-", "").Trim();
            if (t.Length < 8 || !t.Take(8).All(char.IsDigit)) return false;
            int[] w = { 9, 7, 3, 1, 9, 7, 3 };
            int sum = 0;
            for (int i = 0; i < 7; i++) sum += (t[i] - '0') * w[i];
            return (10 - sum % 10) % 10 == t[7] - '0';
        }

        XElement InvoiceNumberQuery(string invoiceNumber, string direction, XElement supplierTaxNumber)
        {
            return new XElement(Api + "invoiceNumberQuery",
                new XElement(Api + "invoiceNumber", invoiceNumber),
                new XElement(Api + "invoiceDirection", direction),
                supplierTaxNumber);
        }

        /// <summary>
        /// Builds the request (header, user, software, then content), posts it, and returns the
        /// answer when NAV says funcCode OK. requestSignature = SHA3-512 of requestId + UTC
        /// timestamp (yyyyMMddHHmmss) + signing key + the given per-operation hashes, upper hex;
        /// passwordHash = SHA-512 of the password, upper hex.
        /// </summary>
        T Post<T>(string operation, string[] operationHashes, params object[] content) where T : navonline30.BasicResponseType
        {
            ErrorResponse = null;
            LastError = null;
            response = null;
            try
            {
                DateTime now = DateTime.UtcNow;
                string requestId = Guid.NewGuid().ToString("N").Substring(0, 30);
                string signature = Sha3512Hex(requestId + now.ToString("yyyyMMddHHmmss") + key + string.Concat(operationHashes));
                XElement root = new XElement(Api + (char.ToUpper(operation[0]) + operation.Substring(1) + "Request"),
                    new XAttribute(XNamespace.Xmlns + "common", Common.NamespaceName),
                    new XElement(Common + "header",
                        new XElement(Common + "requestId", requestId),
                        new XElement(Common + "timestamp", now.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'")),
                        new XElement(Common + "requestVersion", "3.0"),
                        new XElement(Common + "headerVersion", "1.0")),
                    new XElement(Common + "user",
                        new XElement(Common + "login", username),
                        new XElement(Common + "passwordHash", new XAttribute("cryptoType", "SHA-512"), Hex(SHA512.Create().ComputeHash(Encoding.UTF8.GetBytes(password ?? "")))),
                        new XElement(Common + "taxNumber", taxnumber),
                        new XElement(Common + "requestSignature", new XAttribute("cryptoType", "SHA3-512"), signature)),
                    new XElement(Api + "software",
                        new XElement(Api + "softwareId", softwareId),
                        new XElement(Api + "softwareName", softwareName),
                        new XElement(Api + "softwareOperation", softwareOperation),
                        new XElement(Api + "softwareMainVersion", softwareMainVersion),
                        new XElement(Api + "softwareDevName", softwareDevName),
                        new XElement(Api + "softwareDevContact", softwareDevContact)),
                    content);
                request = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + root.ToString(SaveOptions.DisableFormatting);

                HttpWebRequest web = (HttpWebRequest)WebRequest.Create(baseurl.TrimEnd('/') + "/" + operation);
                web.Method = "POST";
                web.ContentType = "application/xml";
                web.Accept = "application/xml";
                byte[] body = Encoding.UTF8.GetBytes(request);
                using (Stream s = web.GetRequestStream()) s.Write(body, 0, body.Length);
                HttpWebResponse answer;
                try
                {
                    answer = (HttpWebResponse)web.GetResponse();
                }
                catch (WebException we) when (we.Response != null)
                {
                    // NAV answers errors with an HTTP error status and a GeneralErrorResponse body.
                    answer = (HttpWebResponse)we.Response;
                }
                string status;
                using (answer)
                using (StreamReader sr = new StreamReader(answer.GetResponseStream(), Encoding.UTF8))
                {
                    status = (int)answer.StatusCode + " " + answer.StatusDescription;
                    response = sr.ReadToEnd();
                }

                XDocument doc = XDocument.Parse(response);
                XElement result = doc.Root.Element(Common + "result");
                if (doc.Root.Name == Api + typeof(T).Name && (string)result?.Element(Common + "funcCode") == "OK")
                    return (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(response));
                if (result != null)
                {
                    ErrorResponse = new navonline30.GeneralErrorResponse();
                    ErrorResponse.result = new navonline30.BasicResultType
                    {
                        funcCode = (string)result.Element(Common + "funcCode"),
                        errorCode = (string)result.Element(Common + "errorCode"),
                        message = (string)result.Element(Common + "message"),
                    };
                    LastError = ErrorResponse.result.funcCode + " " + ErrorResponse.result.errorCode + ": " + ErrorResponse.result.message;
                }
                else LastError = status;
                return null;
            }
            catch (Exception e)
            {
                LastError = GetExceptionMessages(e, "");
                return null;
            }
        }

        static string Sha3512Hex(string text)
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            Sha3Digest d = new Sha3Digest(512);
            d.BlockUpdate(data, 0, data.Length);
            byte[] hash = new byte[d.GetDigestSize()];
            d.DoFinal(hash, 0);
            return Hex(hash);
        }

        static string Hex(byte[] bytes)
        {
            return BitConverter.ToString(bytes).Replace("-", "");
        }
    }
}
