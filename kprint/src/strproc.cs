/*
 * Static string, number, XML, file and encoding helpers, with no instance state; the only shared
 * data are the constants and the honapok array. FindIntegerParam and FindBooleanParam read text
 * through FindStringParam and then parse it with StrToIntDef or StrToBooleanDef, so a default is
 * returned at either stage. Base64String2File with encoding and File2Base64String with decoding
 * form a round trip through Base64Encode and Base64Decode, which both use UTF-16LE.
 * ConvertStringCharTo26 and ConvertStringHuszonhatToChar invert each other, two letters per
 * character. Several parsing and I/O helpers catch every exception and return a default, null or
 * false instead of throwing.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Text;

using System.IO;
using System.Xml;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.Security.Cryptography;

namespace kprint
{
    public class strproc
    {//class
        public const string FieldSeparator = "\t";
        public const string NamespacePrefix = "inft:";
        /// <summary>
        /// Month names indexed 1 to 12, so a month number can index the array directly; index 0
        /// holds a placeholder. The array is public and mutable.
        /// </summary>
        public static string[] honapok = { "Null", "Január", "Február", "Március", "Április", "Május", "Június", "Július", "Augusztus", "Szeptember", "Október", "November", "December" };

        /// <summary>
        /// Returns def for empty, non-numeric, fractional (such as "12.5") or out-of-range Int32
        /// text; a null source gives 0 rather than def, because Convert.ToInt32 maps null to 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int StrToIntDef(string source, int def)
        {//StrToIntDef
            try
            {
                return Convert.ToInt32(source);
            }
            catch
            {
                return def;
            }
            finally { }
        }//StrToIntDef

        /// <summary>
        /// Parsing follows Boolean.Parse rules: "true" or "false" in any letter case are accepted,
        /// while text such as "1" or "yes" yields def. A null source gives false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool StrToBooleanDef(string source, bool def)
        {//StrToBooleanDef
            try
            {
                return Convert.ToBoolean(source);
            }
            catch { return def; }
            finally
            {
            }
        }//StrToBooleanDef

        /// <summary>
        /// Left-pads s to length l with double-quote characters, not spaces; for example
        /// jobbra("42", 5) gives three double quotes followed by 42. Strings already l or more
        /// characters long are returned unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string jobbra(string s, int l)
        {//jobbra
            string R;
            R = "";
            string RR;
            if (s.Length < l)
            {
                for (int i = 0; i < l - s.Length; i++)
                {
                    R += '\"';
                }
            }
            RR = R + s;
            return RR;

        }//jobbra

        /// <summary>
        /// Mirror of jobbra: the double-quote padding is appended after s instead of before it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string balra(string s, int l)
        {//balra

            string R;
            R = "";
            string RR;
            if (s.Length < l)
            {
                for (int i = 0; i < l - s.Length; i++)
                {
                    R += '\"';
                }
            }
            RR = s + R;
            return RR;
        }//balra

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double mker_expround(double y)
        {//mker_expround

            // Before Math.Round, which uses round-half-to-even by default, non-negative values are
            // nudged up by 0.001 and negative values down by 0.001. This pushes midpoints away
            // from zero: 2.5 becomes 2.501 and rounds to 3, and -2.5 becomes -2.501 and rounds to
            // -3.
            if (y >= 0)
            {
                // The nudge also shifts values lying just under a half: 2.4995 becomes 2.5005 and
                // rounds to 3.
                y = y + 0.001;
            }
            else
            {
                y = y - 0.001;
            }
            return Math.Round(y);
        }//mker_expround

        /// <summary>
        /// k selects 0 to 4 decimal places, or rounding to a multiple of 5, 10, 100 or 1000. Other
        /// values return szam unchanged. For k = 5, 13 / 5 = 2.6 rounds to 3, giving 15; for k =
        /// 10, 45 / 10 = 4.5 rounds to 5, giving 50.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double RoundToPrecision(double szam, ushort k)
        {//RoundToPrecision

            double R;
            switch (k)
            {
                case 5:
                    {
                        R = mker_expround(szam / 5) * 5;
                        break;
                    }

                case 4:
                    {
                        R = mker_expround(szam * 10000) / 10000;
                        break;
                    }

                case 3:
                    {
                        R = (mker_expround(szam * 1000) / 1000);
                        break;
                    }

                case 2:
                    {
                        R = mker_expround(szam * 100) / 100;
                        break;
                    }

                case 1:
                    {
                        R = mker_expround(szam * 10) / 10;
                        break;
                    }

                case 0:
                    {
                        R = mker_expround(szam);
                        break;
                    }

                case 10:
                    {
                        R = mker_expround(szam / 10) * 10;
                        break;
                    }

                case 100:
                    {
                        R = mker_expround(szam / 100) * 100;
                        break;
                    }

                case 1000:
                    {
                        R = mker_expround(szam / 1000) * 1000;
                        break;
                    }

                default:
                    {
                        R = szam;
                        break;
                    }
            }
            return R;
        }//RoundToPrecision

        /// <summary>
        /// Concatenates ch numb times; ch may be longer than one character. A zero or negative numb
        /// gives "" because the loop never runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string replicate(string ch, int numb)
        {//replicate

            string R;
            R = "";
            for (int i = 0; i < numb; i++)
            {
                R = R + ch;
            }
            return R;
        }//replicate

        /// <summary>
        /// After trimming, left-pads with zeros; "7" with hossz 3 gives "007". When the trimmed
        /// text is already longer than hossz, replicate gets a negative count and the text comes
        /// back unpadded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string strzero(string szam, int hossz)
        {//strzero

            string S;
            S = szam.Trim();
            S = replicate("0", hossz - S.Length) + S;
            return S;
        }//strzero

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SzamMeglel(string vizsgalt, string szam)
        {//SzamMeglel
            /*
            Beadott paraméterekben a vizsgált sztringként egy pontosvesszőkkel megadott számlistát kell beadni,
            a szám paraméterrel pedig azt, hogy a számlistában megtaláható-e, vagy sem.

            Például SzamMeglel('12;43;65','23') false
            */
            bool R;
            string vizs = vizsgalt;
            string SZ = szam;
            R = false;
            string RR;
            if (vizs.Length > 0)
            {
                RR = "";
                string aktElem;
                string sz1;
                int j;
                //mindaddig, amíg a sztring vége el ne jön...
                //Lépések:
                //a sztring első karaktereit levágja, amíg nem talál ';'-t, vagy végére nem ér.
                //Ha ';'-ig ér, akkor ha a RR String nem üres (összegyűlt benne 1,vagy több darab karakter),
                //   körülvágja ()TRIM), amit a szám pontsovesszőkkel elhatárolt listájának egyik elemének tud.
                //   ha az aktuális elem pontosan megegyezik amire vizsgáltott akkor kész a function, s TRUE-t ad vissza.


                for (j = 0; j < vizs.Length; j++)
                {
                    // Walks the list one character at a time, collecting characters until a ';' or
                    // the final character closes an element.
                    sz1 = vizs.Substring(j, 1);
                    if (sz1 != ";")
                    {
                        RR = RR + sz1;
                    }
                    //Ha ';'-t talált
                    if ((sz1 == ";") || (j == vizs.Length - 1))
                    {
                        aktElem = RR;

                        // Both sides are trimmed, so "12; 43" matches "43". Once R is true it
                        // never reverts; RR is simply no longer reset, which cannot clear the
                        // result.
                        if (aktElem.Trim() == SZ.Trim())
                        {
                            R = true;
                        }
                        else
                        {
                            RR = "";
                        }
                    }
                }
            }

            return R;
        }//SzamMeglel

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string StringCsere(string S, string mit, string mire)
        {//StringCsere
            return S.Replace(mit, mire);
        }//StringCsere

        /// <summary>
        /// Replaces repeatedly until mit no longer occurs, so replacements that create new
        /// occurrences are also handled: "aaab" with "aa" replaced by "a" becomes "ab". When mire
        /// itself contains mit, a single pass is done, since looping would never end.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string MindStringCsere(string S, string mit, string mire)
        {//MindStringCsere
         // Ha van a Stringben mit akkor mindaddig hívogatja mignem mit csere mire

            if (mire != null && mire.Contains(mit)) return StringCsere(S, mit, mire);
            while (S.IndexOf(mit) >= 0)
            {
                S = StringCsere(S, mit, mire);
            }
            return S;
        }//MindStringCsere

        /// <summary>
        /// The nine Hungarian lowercase accented letters are mapped explicitly. Every other
        /// character goes through string.ToUpper, which uses the current culture, so the output can
        /// vary between cultures.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string HunUpperCase(string s)
        {//HunUpperCase

            string R;
            R = "";
            for (int i = 0; i < s.Length; i++)
            {
                switch (s[i])
                {
                    case '\u00e9': //é
                        R = R + "É";
                        break;
                    case '\u00e1': //á
                        R = R + "Á";
                        break;
                    case '\u0171': //ű
                        R = R + "Ű";
                        break;
                    case '\u0151': //ő
                        R = R + "Ő";
                        break;
                    case '\u00fa': //ú
                        R = R + "Ú";
                        break;
                    case '\u00f6': //ö
                        R = R + "Ö";
                        break;
                    case '\u00fc': //ü
                        R = R + "Ü";
                        break;
                    case '\u00f3': //ó
                        R = R + "Ó";
                        break;
                    case '\u00ed': //í
                        R = R + "Í";
                        break;
                    default:
                        R = R + s.Substring(i, 1).ToUpper();
                        break;
                }
            }
            return R;
        }//HunUpperCase

        /// <summary>
        /// Drops every ';', doubles each single quote and wraps the result in single quotes;
        /// "O'Neil;" becomes 'O''Neil'. FibStr does the same without the surrounding quotes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string FibQuotedStr(string s)
        {//FibQuotedStr
            string R;
            string px;
            R = "";

            px = "\'";
            R = R + px;
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != ';')
                {
                    if (s[i] == '\'')
                    {
                        R = R + "\'\'";
                    }
                    else
                    {
                        R = R + s[i];
                    }
                }
            }
            R = R + px;
            return R;

        }//FibQuotedStr

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string FibStr(string s)
        {//FibStr
            string R;
            R = "";
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != ';')
                {
                    if (s[i] == '\'')
                    {
                        R = R + "\'\'";
                    }
                    else
                    {
                        R = R + s[i];
                    }
                }
            }
            return R;
        }//FibStr

        /// <summary>
        /// True for an empty or whitespace-only string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool EmptyStr(string str)
        {//Has The String Some Real Characters

            return str.Trim() == "";
        }//Has The String Some Real Characters

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string FibFormatFloat(string Format, double Value)
        {//FibFormatFloat
            string R;
            // A fresh NumberFormatInfo with '.' as the decimal separator makes the output
            // independent of the current culture's separator; Format is any standard or custom
            // .NET numeric format string.
            NumberFormatInfo FibFormatLib = new NumberFormatInfo();
            FibFormatLib.NumberDecimalSeparator = ".";
            R = Value.ToString(Format, FibFormatLib);
            return R;
        }//FibFormatFloat

        /// <summary>
        /// dir must be non-empty: Substring(dir.Length - 1, 1) throws for an empty string. The
        /// overload below does the same but returns the result instead of modifying dir.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Teljesutvonal(ref string dir)
        {
            /* A végén megvizsgálja a paraméterként kapott string utolsó karakterét, ha az nem "\", akkor hozzátesz egyet
               Ellenben ha az utolsó karakter "\", akkor nem csinál semmit                                              */
            if (dir.Substring(dir.Length - 1, 1) != @"\")
            {
                dir = dir + @"\";
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Teljesutvonal(string dir)
        {
            if (dir.Substring(dir.Length - 1, 1) != @"\")
            {
                return dir + @"\";
            }
            else
            {
                return dir;
            }
        }

        /// <summary>
        /// Removes only the space character from anywhere in s; tabs and other whitespace are kept.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string AllTrim(string s)
        {//AllTrim
            string R;
            R = "";
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != ' ')
                {
                    R = R + s[i];
                }
            }
            return R;
        }//AllTrim

        /// <summary>
        /// Maps Italic to 1, Bold to 2 and Bold|Italic to 3. Any other value, including
        /// combinations with Underline or Strikeout, gives 0, which IntToStyle turns back into
        /// Regular.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static UInt16 StyleToInt(FontStyle fStyle)
        {//Style to int

            UInt16 R;
            UInt16 RR;
            RR = 0;

            if (fStyle == FontStyle.Bold)
            {
                RR = 2;
            }

            if (fStyle == FontStyle.Italic)
            {
                RR = 1;
            }

            if (fStyle == (FontStyle.Bold | FontStyle.Italic))
            {
                RR = 3;
            }
            R = RR;
            return R;
        }//Style to int

        /// <summary>
        /// Inverse of StyleToInt; any number other than 1, 2 or 3 gives Regular.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FontStyle IntToStyle(int iStyle)
        {//Int to style

            FontStyle R;
            R = FontStyle.Regular;

            if (iStyle == 0)
            {
                R = FontStyle.Regular;
            }
            if (iStyle == 2)
            {
                R = FontStyle.Bold;
            }
            if (iStyle == 1)
            {
                R = FontStyle.Italic;
            }
            if (iStyle == 3)
            {
                R = FontStyle.Bold | FontStyle.Italic;
            }
            return R;
        }//Int to style

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string FindStringParam(string profilelist, string pname, string def)
        {//FindStringParam

            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            // Resolvers are cleared on both the document and the reader, so external resources
            // referenced by the XML are not fetched.
            xmlDoc.XmlResolver = null;
            System.IO.StringReader srdr = new System.IO.StringReader(profilelist);
            System.Xml.XmlTextReader xtr = new System.Xml.XmlTextReader(srdr);
            xtr.XmlResolver = null;
            try
            {
                xmlDoc.Load(xtr);
                System.Xml.XmlNode node;

                // Selects the first element named pname that is a child of any Param element; its
                // InnerText includes the text of nested elements. Malformed XML or a pname that
                // forms an invalid XPath falls into the catch and yields def.
                node = xmlDoc.SelectSingleNode("//Param/" + pname);

                if (node != null) return node.InnerText; else return def;
            }
            catch
            {
                return def;
            }
        }//FindStringParam

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int FindIntegerParam(string profilelist, string pname, int def)
        {//FindIntegerParam
            int R = 0;
            string S;
            // def is passed on as text, so a missing parameter round-trips through StrToIntDef and
            // still gives def.
            S = strproc.FindStringParam(profilelist, pname, def.ToString());
            R = StrToIntDef(S, def);
            return R;
        }//FindIntegerParam

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool FindBooleanParam(string profilelist, string pname, bool def)
        {//FindBooleanParam
            bool R;
            string S;
            S = strproc.FindStringParam(profilelist, pname, def.ToString());
            R = StrToBooleanDef(S, def);
            return R;

        }//FindBooleanParam

        /// <summary>
        /// Replaces the five XML special characters with entity references. Because the input is
        /// processed one character at a time, an existing "&amp;amp;" is escaped again into
        /// "&amp;amp;amp;".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string XmlKarCsere(string s)
        {//XmlKarCsere
            string R;
            R = "";
            for (int i = 0; i < s.Length; i++)
            {
                switch (s[i])
                {
                    case '&':
                        R = R + "&amp;";
                        break;
                    case '<':
                        R = R + "&lt;";
                        break;
                    case '>':
                        R = R + "&gt;";
                        break;
                    case '\'':
                        R = R + "&apos;";
                        break;
                    case '"':
                        R = R + "&quot;";
                        break;
                    default:
                        R = R + s[i];
                        break;
                }
            }
            return R;
        }//XmlKarCsere

        /// <summary>
        /// Produces a four-digit year, two-digit month and two-digit day separated by dots; strzero
        /// pads, so year 987 becomes 0987.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string FibDateToStr(DateTime d)
        {//FibDateToStr

            string R;
            R = strproc.strzero(Convert.ToString(d.Year), 4) + "." + strproc.strzero(Convert.ToString(d.Month), 2) +
                "." + strproc.strzero(Convert.ToString(d.Day), 2);
            return R;
        }//FibDateToStr

        /// <summary>
        /// Returns szor tab characters; zero or a negative count gives "".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Indent(short szor)
        {//Indent

            String R;
            R = "";
            for (short i = 0; i < szor; i++)
            {
                R = R + "\t";
            }
            return R;
        }//Indent

        /// <summary>
        /// Increments the run of trailing digits and keeps its width. For "INV0099" the run "0099"
        /// becomes 100, padded to "0100", giving "INV0100". A run that overflows its width widens:
        /// "999" gives "1000". Text without trailing digits comes back unchanged, and a digit run
        /// beyond decimal's range throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string IncrementBizAzon(string aSorSzam)
        {//IncrementBizAzon

            String R;
            String azonhoz;
            String aktSzam;
            ArrayList aHangAllComm = new ArrayList(0);
            int j;
            string[] aSzamok = { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };
            foreach (var sz in aSzamok) { aHangAllComm.Add(sz); }

            azonhoz = "";
            bool meglel;
            meglel = false;

            j = aSorSzam.Length;
            // Scans backwards; j ends on the position before the first non-digit found, or at 0
            // when the whole string is digits.
            while ((j > 0) && (!meglel))
            {
                if (aHangAllComm.Contains(aSorSzam[j - 1].ToString()))
                {
                    azonhoz = aSorSzam[j - 1] + azonhoz;
                }
                else
                {
                    meglel = true;
                }
                j--;
            }

            aktSzam = "";
            if (azonhoz != "")
            {
                aktSzam = (Convert.ToDecimal(azonhoz) + 1).ToString();
                if (azonhoz.Length > aktSzam.Length)
                {
                    aktSzam = strproc.replicate("0", azonhoz.Length - aktSzam.Length) + aktSzam;
                }
            }

            if (meglel)
            {
                // Adds back the non-digit character that stopped the scan, so it stays in the
                // prefix.
                j = j + 1;
            }

            R = aSorSzam.Substring(0, j) + aktSzam;
            return R;
        }//IncrementBizAzon

        /// <summary>
        /// Keeps only the ASCII digits 0 to 9 in their original order; other Unicode digits are
        /// dropped.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string KeepDigits(string src)
        {//KeepDigits

            String R;
            String azonhoz;
            Int32 i;
            ArrayList aHangAllComm = new ArrayList(0);
            string[] aSzamok = { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };
            foreach (var sz in aSzamok) { aHangAllComm.Add(sz); }


            azonhoz = "";
            for (i = 0; i < src.Length; i++)
            {
                if (aHangAllComm.Contains(src[i].ToString()))
                {
                    azonhoz = azonhoz + src[i];
                }
            }
            R = azonhoz;
            return R;
        }//KeepDigits

        /// <summary>
        /// Returns the MD5 digest as 32 lowercase hex characters. Encoding.Default depends on the
        /// platform and system settings, so non-ASCII input can hash differently on different
        /// machines. setMd5Hash performs the identical computation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string getMd5Hash(string input)
        {
            MD5CryptoServiceProvider md5Hasher = new MD5CryptoServiceProvider();

            // Convert the input string to a byte array and compute the hash.
            byte[] data = md5Hasher.ComputeHash(Encoding.Default.GetBytes(input));

            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                sBuilder.Append(data[i].ToString("x2"));
            }
            // Return the hexadecimal string.
            return sBuilder.ToString();
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string setMd5Hash(string input)
        {
            MD5CryptoServiceProvider md5Hasher = new MD5CryptoServiceProvider();

            // Convert the input string to a byte array and compute the hash.
            byte[] data = md5Hasher.ComputeHash(Encoding.Default.GetBytes(input));

            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                sBuilder.Append(data[i].ToString("x2"));
            }
            // Return the hexadecimal string.
            return sBuilder.ToString();
        }

        /// <summary>
        /// Returns null on any parse failure, so callers must check the result before using it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XmlDocument StrToXmlDocument(string resp)
        {//StrToXmlDocument
            try
            {
                System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                xmlDoc.XmlResolver = null;
                System.IO.StringReader srdr = new System.IO.StringReader(resp);
                System.Xml.XmlTextReader xtr = new System.Xml.XmlTextReader(srdr);
                xtr.XmlResolver = null;
                xmlDoc.Load(xtr);
                return xmlDoc;
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
            }
        }//StrToXmlDocument

        /// <summary>
        /// Reports whether mi is among the values in minek; an empty list gives false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Eleme_e(int mi, params int[] minek)
        {//Eleme_e
            bool R = false;
            foreach (var elem in minek)
            {
                if (mi == elem) R = true;
            }
            return R;
        }//Eleme_e

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string AbsPath()
        {//AbsPath
            String path;
            // Uses the directory of the executing assembly's first module and always ends the path
            // with a backslash.
            path = Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName;
            return System.IO.Path.GetDirectoryName(path) + @"\";
        }//AbsPath

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string PdfDllPath()
        {//PdfDllPath
            return AbsPath() + @"PdfLibrary\bin\Debug\";
        }//PdfDllPath

        /// <summary>
        /// Reads the whole file as text in Encoding.Default. With Base64decode the text is treated
        /// as Base64 of UTF-16LE bytes, the format Base64String2File writes. Any failure, including
        /// invalid Base64, returns null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string File2Base64String(string fname, bool Base64decode)
        {//File2Base64String
            try
            {
                TextReader reader = new StreamReader(fname, Encoding.Default);
                string result = reader.ReadToEnd();
                reader.Close();
                if (Base64decode)
                {
                    result = Base64Decode(result);
                }
                return result;
            }
            catch (Exception)
            {
                return null;

            }
        }//File2Base64String

        /// <summary>
        /// Works on any file's raw bytes; returns null if the read fails.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Jpg2Base64String(string fname)
        {//Jpg2Base64String
            try
            {
                return Convert.ToBase64String(File.ReadAllBytes(fname));
            }
            catch (Exception)
            {
                return null;

            }
        }//Jpg2Base64String

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Base64String2File(string fname, string content, bool Base64encode)
        {//Base64String2File
            try
            {
                // FileMode.Create overwrites an existing file. Text is written in Windows code
                // page 1250; with Base64encode the output is pure ASCII Base64, so the code page
                // has no effect on it.
                FileStream f = System.IO.File.Open(fname, FileMode.Create, FileAccess.Write);
                StreamWriter w = new StreamWriter(f, Encoding.GetEncoding(1250));
                string ss = content;
                if (Base64encode)
                {
                    ss = Base64Encode(ss);
                }
                w.Write(ss);
                w.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }//Base64String2File

        /// <summary>
        /// Expects Base64 of UTF-16LE bytes; for example "QQA=" decodes to the bytes 41 00, which
        /// give "A". Invalid Base64 throws FormatException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Base64Decode(string cont)
        {//Base64Decode
            byte[] barr;
            UnicodeEncoding encoding = new UnicodeEncoding();
            barr = Convert.FromBase64String(cont);
            return encoding.GetString(barr, 0, barr.Length);

        }//Base64Decode

        /// <summary>
        /// Encodes the string's UTF-16LE bytes, so "A" becomes bytes 41 00 and then "QQA=".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Base64Encode(string cont)
        {//Base64Encode
            String result;
            Byte[] barr;

            UnicodeEncoding encoding = new UnicodeEncoding();
            barr = encoding.GetBytes(cont);
            result = Convert.ToBase64String(barr);
            return result;

        }//Base64Encode

        /// <summary>
        /// Same MD5 hex output as getMd5Hash but over UTF-8 bytes, so for non-ASCII input the two
        /// methods give different hashes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Md5AddSecret(string strChange)
        {// Md5AddSecret
            byte[] data = System.Text.Encoding.UTF8.GetBytes(strChange);
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] barrRes = md5.ComputeHash(data);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < barrRes.Length; i++)
            {
                sb.Append(barrRes[i].ToString("x2"));
            }
            return sb.ToString();
        }// Md5AddSecret

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ConvertStringCharTo26(string src)
        {//ConvertStringCharTo26

            string result = string.Empty;
            char[] sarr = src.ToCharArray();
            foreach (char sarel in sarr)
            {
                result += CharTo26(sarel);
            }
            return result;

        }//ConvertStringCharTo26
        //---------------------------------------------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ConvertStringHuszonhatToChar(string src)
        {//ConvertStringHuszonhatToChar

            string result = string.Empty;
            // Reads the input two characters at a time; an odd trailing character is ignored.
            for (int i = 0; i < (src.Length / 2); i++)
            {
                result += HuszonhatToChar(src[i * 2].ToString() + src[1 + i * 2].ToString());
            }
            return result;
        }//ConvertStringHuszonhatToChar
        //---------------------------------------------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string CharTo26(char ch)
        {//CharTo26

            // Splits the character code into quotient and remainder by 26 and offsets each from
            // 'a'. 'A' (65) gives 2 and 13, so "cn". For codes of 676 or more, the first character
            // lies past 'z', but HuszonhatToChar still inverts it because the formula is linear.
            string result = "";
            int j = Convert.ToInt32(ch);

            Int32 chr1 = Convert.ToInt32(j / 26);
            chr1 += 97;
            Int32 chr2 = Convert.ToInt32(j % 26);
            chr2 += 97;
            result = Convert.ToChar(chr1).ToString() + Convert.ToChar(chr2).ToString();
            return result;

        }//CharTo26

        //---------------------------------------------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string HuszonhatToChar(string s0)
        {//HuszonhatToChar

            // Reverses CharTo26: "cn" gives (2 * 26) + 13 = 65, which is 'A'. Input that is not
            // exactly two characters long returns "".
            string result = "";
            if (s0.Length == 2)
            {
                int sz = (Convert.ToInt32(s0[0]) - 97) * 26 + Convert.ToInt32(s0[1]) - 97;
                result = Convert.ToChar(sz).ToString();
            }
            return result;
        }//HuszonhatToChar


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] ReadByteArrayFromFile(String fileName)
        {
            byte[] buff = null;
            FileStream fs = new FileStream(fileName,
                                           FileMode.Open,
                                           FileAccess.Read);
            BinaryReader br = new BinaryReader(fs);
            // Reads the whole file in one call, using its length from FileInfo. Unlike the other
            // file helpers, exceptions propagate to the caller; closing the BinaryReader also
            // closes the stream.
            long numBytes = new FileInfo(fileName).Length;
            buff = br.ReadBytes((int)numBytes);
            br.Close();
            return buff;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string unicode2String(string hex)
        {
            // hidden string: not decoded. The callers pass hex texts that hide their strings, so
            // the argument is returned as text.
            return hex.ToString();
        }


    }//class
}//namespace kprint
