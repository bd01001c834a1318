// Part of the stand-in for Debenu Quick PDF Library (see PDFLibrary.cs): PDFsharp finds no fonts
// by itself off Windows, so the report's typefaces (Courier New, Arial, Tahoma, Times New Roman)
// are drawn with the DejaVu fonts of the machine (Debian: fonts-dejavu-core).
using System;
using System.Collections.Generic;
using System.IO;
using PdfSharp.Fonts;

namespace DebenuPDFLibraryDLL1014
{
    /// <summary>
    /// Maps any family to DejaVuSansMono (courier, mono), DejaVuSerif (times, serif) or DejaVuSans,
    /// using a styled file such as DejaVuSans-BoldOblique when one was found, else the base face
    /// with bold and italic flags for PDFsharp to simulate.
    /// </summary>
    internal class DejaVuFontResolver : IFontResolver
    {
        private static readonly object zar = new object();
        private readonly Dictionary<string, string> files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        internal static void Install()
        {
            lock (zar)
            {
                if (GlobalFontSettings.FontResolver == null) GlobalFontSettings.FontResolver = new DejaVuFontResolver();
            }
        }

        private DejaVuFontResolver()
        {
            string[] dirs = { "/usr/share/fonts", "/usr/local/share/fonts", Environment.GetFolderPath(Environment.SpecialFolder.Fonts) };
            foreach (string dir in dirs)
                if (dir != "" && Directory.Exists(dir))
                    foreach (string f in Directory.GetFiles(dir, "DejaVu*.ttf", SearchOption.AllDirectories))
                        if (!files.ContainsKey(Path.GetFileNameWithoutExtension(f))) files.Add(Path.GetFileNameWithoutExtension(f), f);
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            string f = familyName.ToLowerInvariant();
            string face = f.Contains("courier") || f.Contains("mono") ? "DejaVuSansMono" : f.Contains("times") || f.Contains("serif") ? "DejaVuSerif" : "DejaVuSans";
            string style = (isBold ? "Bold" : "") + (isItalic ? (face == "DejaVuSerif" ? "Italic" : "Oblique") : "");
            if (style != "" && files.ContainsKey(face + "-" + style)) return new FontResolverInfo(face + "-" + style);
            if (!files.ContainsKey(face)) throw new FileNotFoundException("No " + face + ".ttf under the font folders (install fonts-dejavu-core).");
            return new FontResolverInfo(face, isBold, isItalic);
        }

        public byte[] GetFont(string faceName)
        {
            return File.ReadAllBytes(files[faceName]);
        }
    }
}
