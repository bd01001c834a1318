/*
 * A StringWriter that reports UTF-8 as its encoding instead of UTF-16.
 */
using System.IO;
using System.Text;

namespace obratia
{
    public class Utf8StringWriter : StringWriter
    {
        public override Encoding Encoding
        {
            get { return Encoding.UTF8; }
        }
    }
}
