// Local stand-in for the maker's licence and update server (FVService: DownloadFile,
// FrissitInfo) on 127.0.0.1. A licence server stand-in always refuses: every request gets a SOAP
// fault, so the program's calls end in their error branch.
using System.Xml.Linq;

namespace StandIn
{
    public class FvServer : SoapServer
    {
        protected override XElement Answer(string action, XElement body)
        {
            throw new SoapFault("Licence not accepted: " + action);
        }
    }
}
