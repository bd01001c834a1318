// Shared base of the local server stand-ins (stubs/*Server): a small HTTP server on 127.0.0.1
// (HttpListener; runs under Mono) started in-process with Start(prefix) and ended with Stop().
// SoapServer reads a SOAP 1.1 request and hands its SOAPAction and body element to Answer; a
// SoapFault thrown there goes back as a SOAP fault.
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace StandIn
{
    public abstract class LocalServer
    {
        private HttpListener listener;

        public void Start(string prefix)
        {
            listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }
                // A reply that fails too (the client or the listener is gone) must not end the
                // process from this background thread.
                try { Handle(ctx); }
                catch (Exception ex)
                {
                    try { Reply(ctx, 500, "text/plain", ex.Message); }
                    catch (Exception) { }
                }
            }
        }

        protected abstract void Handle(HttpListenerContext ctx);

        protected static void Reply(HttpListenerContext ctx, int status, string contentType, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = contentType + "; charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }
    }

    public class SoapFault : Exception
    {
        public SoapFault(string message) : base(message) { }
    }

    public abstract class SoapServer : LocalServer
    {
        protected static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";

        protected abstract XElement Answer(string action, XElement body);

        protected override void Handle(HttpListenerContext ctx)
        {
            XDocument request = XDocument.Load(ctx.Request.InputStream);
            XElement body = request.Root.Element(Soap + "Body").Elements().First();
            string action = (ctx.Request.Headers["SOAPAction"] ?? "").Trim('"');
            XElement reply;
            int status = 200;
            try
            {
                reply = Answer(action, body);
            }
            catch (SoapFault ex)
            {
                status = 500;
                reply = new XElement(Soap + "Fault", new XElement("faultcode", "soap:Client"), new XElement("faultstring", ex.Message));
            }
            var envelope = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap.NamespaceName), new XElement(Soap + "Body", reply));
            Reply(ctx, status, "text/xml", envelope.ToString(SaveOptions.DisableFormatting));
        }
    }
}
