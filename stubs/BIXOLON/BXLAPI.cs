// Stand-in for the BIXOLON receipt printer API (BXLAPI), a device driver library that is not
// available here. It sends the same jobs as plain ESC/POS bytes to a port: the file or device
// path in the BXLAPI_PORT environment variable (e.g. /dev/usb/lp0), else the port name given to
// PrinterOpen, else bxlprint.prn in the temp folder. Only the members the plug-in calls are here.
using System;
using System.IO;
using System.Text;

namespace BIXOLON
{
    public static class BXLAPI
    {
        public const int BXL_SUCCESS = 0;
        public const int BXL_NOT_OPENED = 101;
        public const int BXL_WRITE_ERROR = 102;

        private static Stream port;
        private static Encoding encoding = Encoding.ASCII;

        public static int PrinterOpen(int nInterface, string szPortName, int nBaudRate, int nDataBits, int nParity, int nStopBits)
        {
            string path = Environment.GetEnvironmentVariable("BXLAPI_PORT");
            if (string.IsNullOrEmpty(path)) path = szPortName;
            if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "bxlprint.prn");
            try
            {
                port = new FileStream(path, FileMode.Append, FileAccess.Write);
            }
            catch (Exception)
            {
                port = null;
                return BXL_NOT_OPENED;
            }
            // ESC @: initialise the printer.
            return Send(0x1B, 0x40);
        }

        /// <summary>
        /// ESC t n selects the code table; text is then encoded in the matching code page (table
        /// 47 is Windows-1250, the others are taken as code page 437).
        /// </summary>
        public static int SetCharacterSet(int nCharacterSet)
        {
            encoding = Encoding.GetEncoding(nCharacterSet == 47 ? 1250 : 437);
            return Send(0x1B, 0x74, (byte)nCharacterSet);
        }

        /// <summary>
        /// ESC R n selects the international character set.
        /// </summary>
        public static int SetInterChrSet(int nInterChrSet)
        {
            return Send(0x1B, 0x52, (byte)nInterChrSet);
        }

        /// <summary>
        /// Prints text with alignment (0 left, 1 centre, 2 right), attribute bits (1 font B, 2 bold,
        /// 4 underline, 8 reverse) and size (GS ! n: width in the high, height in the low nibble).
        /// </summary>
        public static int PrintText(string data, int nAlignment, int nAttribute, int nTextSize)
        {
            int r = Send(0x1B, 0x61, (byte)nAlignment,
                0x1B, 0x4D, (byte)((nAttribute & 1) != 0 ? 1 : 0),
                0x1B, 0x45, (byte)((nAttribute & 2) != 0 ? 1 : 0),
                0x1B, 0x2D, (byte)((nAttribute & 4) != 0 ? 1 : 0),
                0x1D, 0x42, (byte)((nAttribute & 8) != 0 ? 1 : 0),
                0x1D, 0x21, (byte)nTextSize);
            return r != BXL_SUCCESS ? r : Send(encoding.GetBytes(data ?? string.Empty));
        }

        /// <summary>
        /// GS V 66 0: feeds to the cutter and cuts.
        /// </summary>
        public static int CutPaper()
        {
            return Send(0x1D, 0x56, 66, 0);
        }

        public static int PrinterClose()
        {
            if (port == null) return BXL_NOT_OPENED;
            port.Dispose();
            port = null;
            return BXL_SUCCESS;
        }

        private static int Send(params byte[] bytes)
        {
            if (port == null) return BXL_NOT_OPENED;
            try
            {
                port.Write(bytes, 0, bytes.Length);
                port.Flush();
                return BXL_SUCCESS;
            }
            catch (IOException)
            {
                return BXL_WRITE_ERROR;
            }
        }
    }
}
