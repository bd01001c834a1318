/*
 * Looks up per-id text and width values in an XML string, with an empty placeholder class
 * alongside. Each call parses the XML text again, selects the element /nyelvi_szovegek/szoveg{id}
 * and reads one of its attributes. Any failure is swallowed and a default is returned. The static
 * defaultlangxml is the shared source: lang_dlllangw always reads it, and lang_dlllangszoveg falls
 * back to it when given an empty string. It must be assigned before lookups can succeed.
 */
#pragma warning disable 1591

namespace ufibdbdef.units
{
    /// <summary>
    /// Holds no state; its only member is an empty constructor.
    /// </summary>
    public class ufibdbdef
    {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ufibdbdef()
        {
        }
    }
}

namespace udlllangszovegek.defaultlangszoveg
{
    using System;
    using System.IO;
    using System.Xml;

    public class udlllangszoveg
    {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public udlllangszoveg()
        {
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static udlllangszoveg()
        {
            // Until defaultlangxml is assigned, loading the empty text throws inside the try
            // blocks. lang_dlllangw then returns 10, and lang_dlllangszoveg with an empty argument
            // returns an empty string.
            defaultlangxml = String.Empty;
        }

        public const int MAXLANG = 46;
        /// <summary>
        ///   Az alapértelmezett nyelvi xml
        /// </summary>
        public static string defaultlangxml;
        /// <summary>
        ///   Az azonosítóhoz tartozó szélességet (w attribútum) adja vissza az alap xml alapján
        /// </summary>
        /// 
        /// <param name="id">
        ///   udlllangszovegek konstansai s.a
        /// </param>
        /// 
        /// <returns>
        ///   A w attribútum értéke, ennek hiányában 10.
        /// </returns>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static short lang_dlllangw(int id)
        {
            XmlDocument langxml = new XmlDocument();
            String langstra = udlllangszoveg.defaultlangxml;
            StringReader langstrb = new StringReader(langstra);
            XmlTextReader langtextr = new XmlTextReader(langstrb);
            // With no resolver, external DTDs or entities referenced by the XML are not fetched
            // while loading.
            langtextr.XmlResolver = null;
            // This 10 survives in several cases: when loading fails, when the element or its w
            // attribute is absent, or when w is not a valid Int16. In that last case Convert
            // throws and the exception is caught. For example, w="300" gives 300, while w="abc" or
            // w="70000" gives 10.
            short result = 10;
            try
            {
                langxml.Load(langtextr);
                // The element name is formed by appending the id, so id 7 selects
                // /nyelvi_szovegek/szoveg7.
                XmlNode langroot = langxml.SelectSingleNode("/nyelvi_szovegek/szoveg" + id.ToString() + "");
                if (langroot != null)
                {
                    String QuelleAttr_w = "w";
                    if (langroot.Attributes[QuelleAttr_w] != null) result = Convert.ToInt16(langroot.Attributes[QuelleAttr_w].InnerText);
                }
            }
            catch
            {
            }
            return result;
        }
        /// <summary>
        ///   Az azonosítóhoz tartozó szöveget adja vissza a megadott, üres esetén az alap xml alapján
        /// </summary>
        /// 
        /// <param name="id">
        ///   udlllangszovegek konstansai s.a
        /// </param>
        /// <param name="ny">
        ///   0, 1 vagy 2
        /// </param>
        /// <param name="dlllangs">
        ///   A nyelvi xml szövege
        /// </param>
        /// 
        /// <returns>
        ///   A keresett szöveg, ennek hiányában üres szöveg.
        /// </returns>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string lang_dlllangszoveg(int id, int ny, string dlllangs)
        {
            XmlDocument langxml = new XmlDocument();
            String langstra = dlllangs;
            // Only an exactly empty string falls back to the default. A null dlllangs makes the
            // StringReader constructor throw outside the try, so the exception reaches the caller.
            if (langstra == String.Empty) langstra = udlllangszoveg.defaultlangxml;
            StringReader langstrb = new StringReader(langstra);
            XmlTextReader langtextr = new XmlTextReader(langstrb);
            langtextr.XmlResolver = null;
            String result = String.Empty;
            try
            {
                langxml.Load(langtextr);
                XmlNode langroot = langxml.SelectSingleNode("/nyelvi_szovegek/szoveg" + id.ToString() + "");
                if (langroot != null)
                {
                    String QuelleAttr = "szov";
                    // ny 0, 1 and 2 choose szov, szovb and szovd. Any other value keeps szov.
                    switch (ny)
                    {
                        case 0:
                            QuelleAttr = "szov";
                            break;
                        case 1:
                            QuelleAttr = "szovb";
                            break;
                        case 2:
                            QuelleAttr = "szovd";
                            break;
                    }
                    // A missing attribute leaves the empty result.
                    if (langroot.Attributes[QuelleAttr] != null) result = langroot.Attributes[QuelleAttr].InnerText;
                }
            }
            catch
            {
            }
            return result;
        }
    }
}

#pragma warning restore 1591
