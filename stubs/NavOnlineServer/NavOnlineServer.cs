// Local stand-in for NAV Online Invoice 3.0 (REST/XML, POST <prefix>tokenExchange, manageInvoice,
// queryTransactionStatus, queryInvoiceCheck, queryInvoiceData, queryTaxpayer; public v3.0
// interface spec) on 127.0.0.1. It checks each request's user
// against its own technical users (login, SHA-512 password hash, tax number, SHA3-512 request
// signature), issues an exchange token AES-128-ECB encrypted with the user's exchange key,
// requires that token (once) in manageInvoice, gives the accepted invoices a transaction id and
// keeps each invoice's status (DONE for a v3.0 InvoiceData document, ABORTED otherwise), which
// queryTransactionStatus returns. The DONE invoices are kept: queryInvoiceCheck and queryInvoiceData
// find them by number (OUTBOUND: the user is the supplier; INBOUND: the customer, and the supplier
// tax number when sent). queryTaxpayer answers from the server's own list of taxpayers (AddTaxpayer).
// Errors answer a GeneralErrorResponse with HTTP 400.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using Org.BouncyCastle.Crypto.Digests;

namespace StandIn
{
    public class NavOnlineServer : LocalServer
    {
        static readonly XNamespace Api = "http://schemas.nav.gov.hu/OSA/3.0/api";
        static readonly XNamespace Common = "http://schemas.nav.gov.hu/NTCA/1.0/common";
        static readonly XNamespace Data = "http://schemas.nav.gov.hu/OSA/3.0/data";
        static readonly XNamespace Base = "http://schemas.nav.gov.hu/OSA/3.0/base";

        class User { public string Password, TaxNumber, SignKey, ExchangeKey; }
        class Invoice { public string Number, Supplier, Customer, Data; public XElement AuditData; }
        class NavError : Exception { public string Code; public NavError(string code, string message) : base(message) { Code = code; } }

        private readonly Dictionary<string, User> users = new Dictionary<string, User>();
        private readonly Dictionary<string, DateTime> tokens = new Dictionary<string, DateTime>();
        private readonly Dictionary<string, Tuple<string, List<XElement>>> transactions = new Dictionary<string, Tuple<string, List<XElement>>>();
        private readonly List<Invoice> invoices = new List<Invoice>();
        private readonly Dictionary<string, XElement> taxpayers = new Dictionary<string, XElement>();

        public void AddUser(string login, string password, string taxNumber, string signKey, string exchangeKey)
        {
            lock (users) users[login] = new User { Password = password, TaxNumber = taxNumber, SignKey = signKey, ExchangeKey = exchangeKey };
        }

        /// <summary>A taxpayer queryTaxpayer knows, by its 8-digit id, with its seat (HQ) address.</summary>
        public void AddTaxpayer(string taxpayerId, string name, string shortName, string postalCode, string city, string streetName, string publicPlaceCategory, string number)
        {
            lock (users) taxpayers[taxpayerId] = new XElement(Api + "taxpayerData", new XElement(Api + "taxpayerName", name), new XElement(Api + "taxpayerShortName", shortName),
                new XElement(Api + "taxpayerAddressList", new XElement(Api + "taxpayerAddressItem", new XElement(Api + "taxpayerAddressType", "HQ"),
                    new XElement(Api + "taxpayerAddress", new XElement(Base + "countryCode", "HU"), new XElement(Base + "postalCode", postalCode), new XElement(Base + "city", city),
                        new XElement(Base + "streetName", streetName), new XElement(Base + "publicPlaceCategory", publicPlaceCategory), new XElement(Base + "number", number)))));
        }

        static string Hex(byte[] hash)
        {
            return string.Concat(hash.Select(b => b.ToString("X2")));
        }

        static string Sha3(string s)
        {
            var digest = new Sha3Digest(512);
            byte[] bytes = Encoding.UTF8.GetBytes(s), hash = new byte[64];
            digest.BlockUpdate(bytes, 0, bytes.Length);
            digest.DoFinal(hash, 0);
            return Hex(hash);
        }

        protected override void Handle(HttpListenerContext ctx)
        {
            XElement request = XElement.Load(ctx.Request.InputStream);
            string operation = ctx.Request.Url.Segments.Last();
            XElement reply;
            try
            {
                lock (users) reply = Answer(operation, request);
                reply.AddFirst(request.Element(Common + "header"), new XElement(Common + "result", new XElement(Common + "funcCode", "OK")), request.Element(Api + "software"));
                Reply(ctx, 200, "application/xml", reply.ToString(SaveOptions.DisableFormatting));
            }
            catch (NavError ex)
            {
                reply = new XElement(Api + "GeneralErrorResponse", new XAttribute(XNamespace.Xmlns + "common", Common.NamespaceName), request.Element(Common + "header"),
                    new XElement(Common + "result", new XElement(Common + "funcCode", "ERROR"), new XElement(Common + "errorCode", ex.Code), new XElement(Common + "message", ex.Message)),
                    request.Element(Api + "software"));
                Reply(ctx, 400, "application/xml", reply.ToString(SaveOptions.DisableFormatting));
            }
        }

        private XElement Answer(string operation, XElement request)
        {
            XElement header = request.Element(Common + "header"), user = request.Element(Common + "user");
            User u;
            if (header == null || user == null || !users.TryGetValue((string)user.Element(Common + "login") ?? "", out u)
                || (string)user.Element(Common + "passwordHash") != Hex(SHA512.Create().ComputeHash(Encoding.UTF8.GetBytes(u.Password)))
                || (string)user.Element(Common + "taxNumber") != u.TaxNumber)
                throw new NavError("INVALID_SECURITY_USER", "Unknown user or wrong password");
            var operations = request.Descendants(Api + "invoiceOperation").Where(o => o.Element(Api + "index") != null).ToList();
            DateTime timestamp = DateTime.Parse((string)header.Element(Common + "timestamp"), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
            string signature = Sha3((string)header.Element(Common + "requestId") + timestamp.ToString("yyyyMMddHHmmss") + u.SignKey
                + string.Concat(operations.Select(o => Sha3((string)o.Element(Api + "invoiceOperation") + (string)o.Element(Api + "invoiceData")))));
            if ((string)user.Element(Common + "requestSignature") != signature)
                throw new NavError("INVALID_REQUEST_SIGNATURE", "Wrong request signature");

            if (operation == "tokenExchange")
            {
                string token = Guid.NewGuid().ToString();
                tokens[token] = DateTime.UtcNow.AddMinutes(5);
                using (var aes = Aes.Create())
                {
                    aes.Mode = CipherMode.ECB;
                    aes.Key = Encoding.UTF8.GetBytes(u.ExchangeKey);
                    byte[] plain = Encoding.UTF8.GetBytes(token);
                    byte[] encoded = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
                    return new XElement(Api + "TokenExchangeResponse", new XAttribute(XNamespace.Xmlns + "common", Common.NamespaceName),
                        new XElement(Api + "encodedExchangeToken", Convert.ToBase64String(encoded)),
                        new XElement(Api + "tokenValidityFrom", DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ")),
                        new XElement(Api + "tokenValidityTo", tokens[token].ToString("yyyy-MM-ddTHH:mm:ss.fffZ")));
                }
            }
            if (operation == "manageInvoice")
            {
                string token = (string)request.Element(Api + "exchangeToken") ?? "";
                DateTime validTo;
                if (!tokens.TryGetValue(token, out validTo) || validTo < DateTime.UtcNow)
                    throw new NavError("INVALID_EXCHANGE_TOKEN", "Unknown or expired exchange token");
                tokens.Remove(token);
                if (operations.Count == 0)
                    throw new NavError("INVALID_REQUEST", "No invoice operation");
                var results = new List<XElement>();
                string transactionId = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant();
                foreach (XElement o in operations)
                {
                    XElement invoice = null;
                    // invoiceData is always base64-decoded and parsed as plain XML. NAV also
                    // accepts gzip-compressed content flagged by compressedContent; such content
                    // fails to parse in this stub and is reported as ABORTED.
                    try { invoice = XElement.Parse(Encoding.UTF8.GetString(Convert.FromBase64String((string)o.Element(Api + "invoiceData")))); }
                    catch (Exception) { }
                    // Only the root element's name is checked here, whereas NAV validates the
                    // invoice against its XSD schemas and business rules before accepting it.
                    bool valid = invoice != null && invoice.Name == Data + "InvoiceData";
                    var result = new XElement(Api + "processingResult", new XElement(Api + "index", (string)o.Element(Api + "index")),
                        new XElement(Api + "invoiceStatus", valid ? "DONE" : "ABORTED"));
                    if (!valid)
                        result.Add(new XElement(Api + "technicalValidationMessages", new XElement(Common + "validationResultCode", "ERROR"),
                            new XElement(Common + "validationErrorCode", "SCHEMA_VIOLATION"), new XElement(Common + "message", "invoiceData is not a v3.0 InvoiceData document")));
                    result.Add(new XElement(Api + "compressedContentIndicator", "false"));
                    results.Add(result);
                    if (valid)
                        invoices.Add(new Invoice { Number = (string)invoice.Element(Data + "invoiceNumber"), Supplier = u.TaxNumber, Data = (string)o.Element(Api + "invoiceData"),
                            Customer = (string)invoice.Descendants(Data + "customerTaxNumber").Elements(Base + "taxpayerId").FirstOrDefault(),
                            AuditData = new XElement(Api + "auditData", new XElement(Api + "insdate", DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ")),
                                new XElement(Api + "insCusUser", (string)user.Element(Common + "login")), new XElement(Api + "source", "XML"),
                                new XElement(Api + "transactionId", transactionId), new XElement(Api + "index", (string)o.Element(Api + "index")),
                                new XElement(Api + "originalRequestVersion", "3.0")) });
                }
                transactions[transactionId] = Tuple.Create(u.TaxNumber, results);
                return new XElement(Api + "ManageInvoiceResponse", new XAttribute(XNamespace.Xmlns + "common", Common.NamespaceName), new XElement(Api + "transactionId", transactionId));
            }
            if (operation == "queryTransactionStatus")
            {
                Tuple<string, List<XElement>> transaction;
                if (!transactions.TryGetValue((string)request.Element(Api + "transactionId") ?? "", out transaction) || transaction.Item1 != u.TaxNumber)
                    throw new NavError("INVALID_REQUEST", "Unknown transaction");
                return new XElement(Api + "QueryTransactionStatusResponse", new XAttribute(XNamespace.Xmlns + "common", Common.NamespaceName),
                    new XElement(Api + "processingResults", transaction.Item2, new XElement(Api + "originalRequestVersion", "3.0")));
            }
            if (operation == "queryInvoiceCheck" || operation == "queryInvoiceData")
            {
                XElement query = request.Element(Api + "invoiceNumberQuery");
                string number = (string)query?.Element(Api + "invoiceNumber"), supplier = (string)query?.Element(Api + "supplierTaxNumber");
                bool outbound = (string)query?.Element(Api + "invoiceDirection") == "OUTBOUND";
                Invoice found = invoices.LastOrDefault(i => i.Number == number
                    && (outbound ? i.Supplier == u.TaxNumber : i.Customer == u.TaxNumber && (supplier == null || i.Supplier == supplier)));
                if (operation == "queryInvoiceCheck")
                    return new XElement(Api + "QueryInvoiceCheckResponse", new XAttribute(XNamespace.Xmlns + "common", Common.NamespaceName),
                        new XElement(Api + "invoiceCheckResult", found != null ? "true" : "false"));
                return new XElement(Api + "QueryInvoiceDataResponse", new XAttribute(XNamespace.Xmlns + "common", Common.NamespaceName), found == null ? null
                    : new XElement(Api + "invoiceDataResult", new XElement(Api + "invoiceData", found.Data), found.AuditData, new XElement(Api + "compressedContentIndicator", "false")));
            }
            if (operation == "queryTaxpayer")
            {
                XElement data;
                taxpayers.TryGetValue((string)request.Element(Api + "taxNumber") ?? "", out data);
                return new XElement(Api + "QueryTaxpayerResponse", new XAttribute(XNamespace.Xmlns + "common", Common.NamespaceName),
                    new XElement(Api + "infoDate", DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ")), new XElement(Api + "taxpayerValidity", data != null ? "true" : "false"), data);
            }
            throw new NavError("INVALID_REQUEST", "Unknown operation: " + operation);
        }
    }
}
