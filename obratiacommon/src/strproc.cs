/*
 * Gathers stand-alone static helpers: MD5 hex digests, Base64 and whole-file text or byte I/O, a
 * reversible two-letters-per-character text code, SQL literal escaping, reflection-based property
 * access, rounding, Hungarian accent handling, path and file-name tidying, and lists of number and
 * relative-date formats with their previews. Settings are kept as an XML string. The Set*Param
 * methods write child elements under a root named profil through SetStringParam, and the
 * Find*Param methods read them back through FindStringParam, so a value is found again only when
 * the root carries that name. The methods keep no state between calls. The class's static data are
 * the honapok array, filled by the static constructor, and two constants.
 */
namespace obratiacommon
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Security.Cryptography;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Media;
    using System.Xml;
    using System.Xml.Linq;
    using FontStyle = System.Drawing.FontStyle;

    public static partial class strproc
    {
        // Methods
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string getMd5Hash(string input)
        {
            // Hashes the Encoding.Default bytes of the input and returns the 16-byte MD5 digest as
            // 32 lowercase hex characters. For non-ASCII text the result can differ from
            // Md5AddSecret, which hashes UTF-8 bytes, whenever Encoding.Default is not UTF-8.
            MD5CryptoServiceProvider provider = new MD5CryptoServiceProvider();
            byte[] bytes = Encoding.Default.GetBytes(input);

            byte[] buffer2 = provider.ComputeHash(bytes);
            StringBuilder builder = new StringBuilder();
            int num2 = buffer2.Length - 1;
            for (int i = 0; i <= num2; i++)
            {
                // "x2" writes each byte as exactly two lowercase hex digits, so byte 0x0A becomes
                // "0a" and the string is always twice the digest length.
                builder.Append(buffer2[i].ToString("x2"));
            }
            return builder.ToString();
        }

        /// <summary>
        /// Gives the same result as getMd5Hash for the same input: identical encoding, hash and hex
        /// formatting.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string setMd5Hash(string input)
        {
            MD5CryptoServiceProvider provider = new MD5CryptoServiceProvider();
            byte[] bytes = Encoding.Default.GetBytes(input);
            byte[] buffer2 = provider.ComputeHash(bytes);
            StringBuilder builder = new StringBuilder();
            int num2 = buffer2.Length - 1;
            for (int i = 0; i <= num2; i++)
            {
                builder.Append(buffer2[i].ToString("x2"));
            }
            return builder.ToString();
        }

        /// <summary>
        /// Parses a whole XML string into an XmlDocument. It returns null instead of throwing when
        /// the text is not well-formed, and also when resp is null, because the StringReader
        /// constructor throws inside the try.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XmlDocument StrToXmlDocument(string resp)
        {
            try
            {
                XmlDocument document = new XmlDocument();
                StringReader input = new StringReader((resp));
                XmlTextReader reader = new XmlTextReader(input);
                // With no resolver, the reader does not fetch external DTDs or entities that the
                // text refers to.
                reader.XmlResolver = null;
                document.Load(reader);
                return document;
            }
            catch
            {
                return null;
            }
            
        }

        /// <summary>
        /// Extension test for membership: 3.Eleme_e(1, 3, 5) is true, 4.Eleme_e(1, 3, 5) is false,
        /// and an empty argument list gives false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Eleme_e(this int mi, params int[] minek)
        {
            foreach (int num in minek)
            {
                bool ok = mi == num;
                if (ok == true)
                {
                    return true;
                }
            }   
            return false;
        }

        /// <summary>
        /// Builds the path of PdfSharp.dll in the directory of this assembly; AbsPath already ends
        /// with a backslash, so plain concatenation suffices.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string PdfDllPath()
        {
            return (AbsPath() + "PdfSharp.dll");
        }

        /// <summary>
        /// Reads a whole file as Encoding.Default text. When Base64decode is set, it decodes that
        /// text from Base64 into UTF-16 text through Base64Decode. A missing file, a read error or
        /// malformed Base64 all yield null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string File2Base64String(string fname, bool Base64decode)
        {
            try
            {
                TextReader textReader = new StreamReader(fname, Encoding.Default);               
                string content = textReader.ReadToEnd();
                textReader.Close();
                if (Base64decode)
                {
                    content = Base64Decode(content);
                }
                return (content);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the raw bytes of any file as Base64, with no text decoding; any read failure
        /// gives null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Jpg2Base64String(string fname)
        {
            try
            {
                return Convert.ToBase64String(File.ReadAllBytes(fname));
            }
            catch
            {
                return null;
            }
          
        }

        /// <summary>
        /// Writes content to fname in code page 1250, Base64-encoding it first when Base64encode is
        /// set. FileMode.Create replaces an existing file, and any failure returns false instead of
        /// throwing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Base64String2File(string fname, string content, bool Base64encode)
        {
            try
            {
                FileStream stream = File.Open(fname, FileMode.Create, FileAccess.Write);
                StreamWriter writer = new StreamWriter(stream, Encoding.GetEncoding(1250));
                string value = content;
                if (Base64encode)
                {
                    value = Base64Encode(value);
                }
                writer.Write(value);
                // Close flushes the writer's buffered text and closes the underlying stream; until
                // then the file may still be empty.
                writer.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Decodes Base64 and reads the bytes as UTF-16 little-endian, the inverse of Base64Encode.
        /// Invalid Base64 throws FormatException, which File2Base64String catches.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Base64Decode(string cont)
        {
            byte[] bytes;
            UnicodeEncoding encoding = new UnicodeEncoding();
            bytes = Convert.FromBase64String(cont);
            return encoding.GetString(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Encodes the UTF-16 little-endian bytes of cont, two bytes per BMP character, so "A"
        /// gives bytes 41 00 and the result "QQA=".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Base64Encode(string cont)
        {
            byte[] bytes;
            UnicodeEncoding encoding = new UnicodeEncoding();
            bytes = encoding.GetBytes(cont);
            return Convert.ToBase64String(bytes);
        }

        /// <summary>
        /// Uses the same digest-to-hex steps as getMd5Hash but over the UTF-8 bytes of strChange;
        /// nothing besides the input is hashed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Md5AddSecret(string strChange)
        {
            byte[] buffer = Encoding.UTF8.GetBytes(strChange);
            MD5 md = new MD5CryptoServiceProvider();
            byte[] buffer2 = md.ComputeHash(buffer);
            StringBuilder builder = new StringBuilder();
            int num2 = buffer2.Length - 1;
            for (int i = 0; i <= num2; i++)
            {
                builder.Append(buffer2[i].ToString("x2"));
            }
            return builder.ToString();
        }

        /// <summary>
        /// Encodes each character as two letters through CharTo26 and concatenates them, so the
        /// output is twice as long as src. ConvertStringHuszonhatToChar reverses it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ConvertStringCharTo26(string src)
        {
            string text3 = string.Empty;
            string str3 = src;
            for (int index = 0; index < str3.Length; index++)
            {
                char ch = str3[index];
                text3 = text3 + CharTo26(ch);
            }
            return text3;
        }

        /// <summary>
        /// Splits src into pairs and decodes each through HuszonhatToChar. num counts whole pairs,
        /// so an odd trailing character is ignored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ConvertStringHuszonhatToChar(string src)
        {
            string text2 = string.Empty;
            int num = src.Length / 2;
            int num2 = 1;
            int num3 = num;
            for (int i = num2; i <= num3; i++)
            {
                // Pair i, counted from 1, starts at index 2*(i-1): for i = 1 it is src[0] and
                // src[1], for i = 2 it is src[2] and src[3].
                text2 = text2 + HuszonhatToChar(src[2 * (i - 1)].ToString() + src[1 + 2 * (i - 1)].ToString());
            }
           
            return text2;
        }

        /// <summary>
        /// Writes the character code as two base-26 digits offset from 'a' (97). For 'A' (65), 65 /
        /// 26 = 2 gives 'c' and 65 % 26 = 13 gives 'n', so the result is "cn". Codes of 676 and
        /// above push the first digit past 'z', which HuszonhatToChar still reverses.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string CharTo26(char ch)
        {
            string str = "";
            int index = Convert.ToInt32(ch) / 26;
            index += 97;
            int num2 = Convert.ToInt32(ch) % 26;
            num2 += 97;
            str = Convert.ToChar(index).ToString() + Convert.ToChar(num2);
          
            return str;
        }

        /// <summary>
        /// Inverse of CharTo26, with 0x61 being 'a' and 0x1a being 26: (first - 'a') * 26 + (second
        /// - 'a'). So "cn" gives 2 * 26 + 13 = 65, which is 'A'. Any input that is not exactly two
        /// characters gives an empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string HuszonhatToChar(string s0)
        {
            string str = "";
            if (s0.Length == 2)
            {
                int s = ((Convert.ToInt32(s0[0]) - 0x61) * 0x1a) + (Convert.ToInt32(s0[1]) - 0x61);
                str = Convert.ToChar(s).ToString();
            }          
            return str;
        }

        /// <summary>
        /// Collapsed, unlike Hidden, also removes the element from layout, so false reserves no
        /// space.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Visibility ConverToVisibility(bool b)
        {
            if (b)
            {
                return Visibility.Visible;
            }
            return Visibility.Collapsed;
        }

        /// <summary>
        /// Copies the alpha, red, green and blue channels of a WPF brush colour into a
        /// System.Drawing.Color; oBrush must not be null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static System.Drawing.Color GetColor(SolidColorBrush oBrush)
        {
            return System.Drawing.Color.FromArgb(oBrush.Color.A, oBrush.Color.R, oBrush.Color.G, oBrush.Color.B);
        }

        /// <summary>
        /// Reads the whole file into a byte array sized from FileInfo.Length. Convert.ToInt32
        /// throws OverflowException for a file longer than int.MaxValue bytes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] ReadByteArrayFromFile(string fileName)
        {
            byte[] buffer = null;
            FileStream input = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            BinaryReader reader = new BinaryReader(input);
            long num = new FileInfo(fileName).Length;
            buffer = reader.ReadBytes(Convert.ToInt32(num));
            reader.Close();
            return buffer;
        }

        /// <summary>
        /// Escapes text for use inside a SQL string literal: single quotes are doubled, "--" and
        /// ";" are dropped, and two further single characters are removed. Null in gives null out.
        /// Example: "O'Brien; --x" becomes "O''Brien x".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string SafeSqlLiteral(string inputSQL, bool like = false)
        {
            if (inputSQL == null)
            {
                return null;
           }
            string str = inputSQL.Replace("'", "''");
            str = str.Replace("--", string.Empty);
            str = str.Replace(";", string.Empty);
            str = str.Replace('\x00c2'.ToString(), string.Empty);
            str = str.Replace('\x0099'.ToString(), string.Empty);
            // With like set, the LIKE wildcards _ and %, and also '!', each get a backslash in
            // front, so "50%" becomes "50\%".
            if (like)
            {
                str = str.Replace('_'.ToString(), @"\_");
                str = str.Replace('%'.ToString(), @"\%");
                str = str.Replace('!'.ToString(), @"\!");
            }
            return str;
        }

        /// <summary>
        /// Assigns the public property named f from the string v through reflection. If no such
        /// property exists, nothing changes. nyt must not be null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetProperty(object nyt, string f, string v)
        {
            if (nyt.GetType().GetProperty(f) != null)
            {
                System.Reflection.PropertyInfo pi = nyt.GetType().GetProperty(f);
                object obj1 = null;
                try
                {
                    // Nullable<T> properties are converted to T, so "42" fits an int? property.
                    // ChangeType uses the current culture, and a failed conversion leaves obj1
                    // null.
                    obj1 = Convert.ChangeType(v, Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType);
                }
                catch
                {
                    obj1 = null;
                }
                // Null, empty or whitespace v stores null whatever the conversion gave. "abc" for
                // an int property also stores null, since its conversion failed.
                nyt.GetType().GetProperty(f).SetValue(nyt, string.IsNullOrWhiteSpace(v) ? null : obj1, null);
            }
        }

        /// <summary>
        /// Writes def into the child element pname of the profile XML held in profilelist.
        /// FindStringParam finds it again only when the root element is named profil.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetStringParam(ref string profilelist, string pname, string def = "")
        {
            try
            {
                // The profile string must parse as XML, or the catch leaves profilelist unchanged;
                // an empty one starts a new <profil> root. A missing element is created under the
                // root, and the whole document is serialized back into the ref argument.
                XElement source = XElement.Parse(string.IsNullOrWhiteSpace(profilelist) ? "<profil></profil>" : profilelist);
                XElement element = source.Element(pname);
                if (element == null)
                {
                    element = new XElement(pname);
                    source.Add(element);
                }
                // Setting Value replaces any child content with plain text, so an existing value
                // is overwritten rather than appended to.
                element.Value = def;
                profilelist = source.ToString();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Stores the integer as its ToString text for FindIntegerParam to read back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetIntegerParam(ref string profilelist, string pname, int def)
        {
            SetStringParam(ref profilelist, pname, def.ToString());
        }

        /// <summary>
        /// Stores "True" or "False", the bool.ToString text, for FindBooleanParam to read back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetBooleanParam(ref string profilelist, string pname, bool def)
        {
            SetStringParam(ref profilelist, pname, def.ToString());
        }

        /// <summary>
        /// Stores the date in the fixed pattern yyyy-MM-ddTHH:mm:ss, so fractions of a second are
        /// lost. FindDateParam parses it back with Convert.ToDateTime.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetDatumParam(ref string profilelist, string pname, DateTime def)
        {
            SetStringParam(ref profilelist, pname, def.ToString("yyyy-MM-ddTHH:mm:ss"));
        }
        /// <summary>
        /// Reads a date written by SetDatumParam. When the element is missing, FindStringParam
        /// returns def.ToString(), which Convert.ToDateTime parses again. Any parse failure returns
        /// def itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DateTime FindDateParam(string profilelist, string pname, DateTime def)
        {
            try
            {
                return Convert.ToDateTime(FindStringParam(profilelist, pname, def.ToString()));
            }
            catch
            {
                return def;
            }
        }

        /// <summary>
        /// Empties FolderName without removing it. Files are made writable and deleted, then each
        /// subdirectory is emptied recursively and removed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ClearFolder(string FolderName)
        {
            DirectoryInfo info = new DirectoryInfo(FolderName);
            foreach (FileInfo info2 in info.GetFiles())
            {
                // FileInfo.Delete refuses read-only files, so the attribute is cleared first.
                info2.IsReadOnly = false;
                info2.Delete();
            }
            foreach (DirectoryInfo info3 in info.GetDirectories())
            {
                // The recursive call must come before Delete, because DirectoryInfo.Delete without
                // the recursive flag fails on a non-empty directory.
                ClearFolder(info3.FullName);
                info3.Delete();
            }
        }

        /// <summary>
        /// Removes every character that is invalid in a file name, plus any run of dots at the end
        /// together with invalid characters just before it. It then turns spaces into underscores.
        /// Example: "a b?.txt." becomes "a b.txt" and then "a_b.txt".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string MakeValidFileName(string name)
        {
            // Regex.Escape makes characters such as backslash count literally inside the [..]
            // class built on the next line.
            string text = Regex.Escape(new string(Path.GetInvalidFileNameChars()));
            string str2 = string.Format("([{0}]*\\.+$)|([{0}]+)", text);
            string input = Regex.Replace(name, str2, "");
            input = input.Replace(' ', '_');
            return input;
        }

        /// <summary>
        /// Extension that reads a public property as text. A null object, a missing property or a
        /// null value each give an empty string; otherwise the result is the value's ToString.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetProperty(this object nyt, string f)
        {
            if (nyt == null)
            {
                return string.Empty;
            }
            string str = string.Empty;
            if (nyt.GetType().GetProperty(f) != null)
            {
                str = (nyt.GetType().GetProperty(f).GetValue(nyt, null) ?? string.Empty).ToString();
            }
            return str;
        }

        /// <summary>
        /// Maps the codes 0 to 5 to fixed display labels; any other code falls back to the label of
        /// code 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetMetanev(byte metatipus)
        {
            switch (metatipus)
            {
                case 0:
                    return "Szöveg";

                case 1:
                    return "Szám";

                case 2:
                    return "Dátum";

                case 3:
                    return "Mezőnév";

                case 4:
                    return "Összeg";

                case 5:
                    return "Plusz Oszlop Mező";
            }
            return "Szöveg";
        }

        /// <summary>
        /// For tipus 1, returns 40 number-format entries: 8 patterns for each of 5 values of i. For
        /// tipus 2, returns 4 date-format entries. Any other tipus gives an empty list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<KeyValuePair<string, string>> GetMetaFormatum(byte tipus)
        {
            List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
            string str = null;
            if ((tipus == 1))
            {
                // Replace turns "{{:X}}" into the composite item "{0:X}" and formats 1234567.1234
                // in the current culture. With X = "#,##0.00;(#,##0.00)", an en-US culture yields
                // "1,234,567.12".
                Func<string, string> minta = kulcs => string.Format(kulcs.Replace("{{:", "{0:").Replace("}}", "}"), 1234567.1234);
                for (int i = 0; i < 5; i++)
                {
                    // Builds numeric format masks for i extra zeros, 0 to 4. The key keeps the
                    // pattern as written, "{{:…}}", while the value (minta) previews 1234567.1234 in
                    // it as format item {0:…}. The part after ';' formats negatives in parentheses.
                    str = "{{:#,##0" + ((i > 0) ? ("." + StringExtensions.strzero("0", i)) : string.Empty) + ".00;(#,##0" + ((i > 0) ? ("." + StringExtensions.strzero("0", i)) : string.Empty) + ".00)}}";
                    list.Add(new KeyValuePair<string, string>(str, minta(str)));


                    str = "{{:#,##0" + ((i > 0) ? ("." + StringExtensions.strzero("0", i)) : string.Empty) + ";(#,##0" + ((i > 0) ? ("." + StringExtensions.strzero("0", i)) : string.Empty) + ")}}";
                    list.Add(new KeyValuePair<string, string>(str, minta(str)));


                    // Without a ';' section, negative numbers keep a leading minus sign instead of
                    // parentheses.
                    str = "{{:#,##0" + ((i > 0) ? ("." + StringExtensions.strzero("0", i)) : string.Empty) + "}}";
                    list.Add(new KeyValuePair<string, string>(str, minta(str)));


                    // The '#' positions after the point are optional, so trailing zero decimals
                    // are omitted from the preview.
                    str = "{{:#,##0.###" + ((i > 0) ? "." : string.Empty) + StringExtensions.strzero("#", i) + ";(#,##0" + ((i > 0) ? ("." + StringExtensions.strzero("0", i)) : string.Empty) + ")}}";
                    list.Add(new KeyValuePair<string, string>(str, minta(str)));


                    str = "{{:#,##0.###" + ((i > 0) ? "." : string.Empty) + StringExtensions.strzero("#", i) + "}}";
                    list.Add(new KeyValuePair<string, string>(str, minta(str)));


                    str = "{{:#,##0" + ((i > 0) ? ("." + StringExtensions.strzero("0", i)) : string.Empty) + ";(#,##0" + ((i > 0) ? ("." + StringExtensions.strzero("0", i)) : string.Empty) + "); ¤ }}";
                    list.Add(new KeyValuePair<string, string>(str, minta(str)));


                    str = "{{:#,##0" + ((i > 0) ? ("." + StringExtensions.strzero("0", i)) : string.Empty) + "¤ }}";
                    list.Add(new KeyValuePair<string, string>(str, minta(str)));


                    // The '%' specifier multiplies by 100 before formatting, so for i = 0 an en-US
                    // preview reads "123,456,712%".
                    str = "{{:#,##0" + ((i > 0) ? ("." + StringExtensions.strzero("0", i)) : string.Empty) + "%}}";
                    list.Add(new KeyValuePair<string, string>(str, minta(str)));
                }
            }
            // Each date value is DateTime.Now formatted with the key itself as the custom format
            // string, so it changes from call to call.
            if ((tipus == 2))
            {
                str = "{d:yyyy.MM.dd HH:mm:ss}";
                list.Add(new KeyValuePair<string, string>(str, DateTime.Now.ToString(str)));
                str = "{d:yyyy-MM-dd HH:mm:ss}";
                list.Add(new KeyValuePair<string, string>(str, DateTime.Now.ToString(str)));
                str = "{:dddd, yyyy MMMM d.}";
                list.Add(new KeyValuePair<string, string>(str, DateTime.Now.ToString(str)));
                str = "{d:yyyy. MMMM dd.}";
                list.Add(new KeyValuePair<string, string>(str, DateTime.Now.ToString(str)));
            }
            return list;
        }

        /// <summary>
        /// The keys "0" to "13" are the type codes that GetMetaDateDefaultErtek handles, each
        /// paired with a fixed label.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<KeyValuePair<string, string>> GetMetaDateDefault()
        {
            List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
            list.Add(new KeyValuePair<string, string>("0", "Egyedi"));
            list.Add(new KeyValuePair<string, string>("1", "Ma"));
            list.Add(new KeyValuePair<string, string>("2", "Tegnap"));
            list.Add(new KeyValuePair<string, string>("3", "Holnap"));
            list.Add(new KeyValuePair<string, string>("4", "Egy hét"));
            list.Add(new KeyValuePair<string, string>("5", "Két hét"));
            list.Add(new KeyValuePair<string, string>("6", "Egy hónap"));
            list.Add(new KeyValuePair<string, string>("7", "Három hónap"));
            list.Add(new KeyValuePair<string, string>("8", "Fél év"));
            list.Add(new KeyValuePair<string, string>("9", "Egy év"));
            list.Add(new KeyValuePair<string, string>("10", "Hétfő"));
            list.Add(new KeyValuePair<string, string>("11", "Péntek"));
            list.Add(new KeyValuePair<string, string>("12", "Hónap első"));
            list.Add(new KeyValuePair<string, string>("13", "Következő év első"));
            return list;
        }

        /// <summary>
        /// Turns a relative-date code from GetMetaDateDefault into text by applying format to a
        /// date computed from the current time. Code 0 and unknown codes give an empty string.
        /// Every case except 13 keeps the time of day of DateTime.Now.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetMetaDateDefaultErtek(short type, string format)
        {
            switch (type)
            {
                case 0:
                    {
                        return "";
                    }
                case 1:
                    {
                        return DateTime.Now.ToString(format);
                    }
                case 2:
                    {
                        return DateTime.Now.AddDays(-1).ToString(format);
                    }
                case 3:
                    {
                        return DateTime.Now.AddDays(1).ToString(format);
                    }
                case 4:
                    {
                        return DateTime.Now.AddDays(7).ToString(format);
                    }                  
                case 5:
                    {
                        return DateTime.Now.AddDays(14).ToString(format);
                    }
                case 6:
                    {
                        // AddMonths clamps to the last valid day, so one month after 31 January is
                        // the last day of February.
                        return DateTime.Now.AddMonths(1).ToString(format);
                    }
                case 7:
                    {
                        return DateTime.Now.AddMonths(3).ToString(format);
                    }
                case 8:
                    {
                        return DateTime.Now.AddMonths(6).ToString(format);
                    }
                case 9: 
                    {
                        return DateTime.Now.AddYears(1).ToString(format);
                    }
                case 10:
                    {
                        // DayOfWeek counts Sunday as 0 through Saturday as 6, and 8 - d always
                        // lands on a Monday. On a Wednesday (3) it adds 5 days, on a Monday 7, and
                        // on a Sunday 8, passing over the Monday that follows the next day.
                        return DateTime.Now.AddDays(8 - Convert.ToInt16(DateTime.Today.DayOfWeek)).ToString(format);
                    }
                case 11:
                    {
                        // The same scheme aims at Friday: Wednesday adds 9, Friday (5) adds 7 and
                        // Saturday adds 6, each landing on a Friday. The weekday is read from
                        // Today, while the time comes from Now.
                        return DateTime.Now.AddDays(12 - Convert.ToInt16(DateTime.Today.DayOfWeek)).ToString(format);
                    }
                case 12:
                    {
                        // The first day of next month: step back to day 1, then add a month. The
                        // time of day is kept from Now.
                        return DateTime.Now.AddDays(1 - DateTime.Now.Day).AddMonths(1).ToString(format);
                    }
                case 13:
                    {
                        // Gives midnight on 1 January of next year; this is the only case that
                        // drops the current time of day.
                        return new DateTime(DateTime.Today.Year + 1, 1, 1).ToString(format);
                    }
                default:
                    {
                        return "";
                    }                  
            }
        }

        /// <summary>
        /// Builds a numeric edit mask with a fixed number of decimal places: 0 gives "#,##0" and 3
        /// gives "#,##0.000".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetNumeditMask(byte tizedesek)
        {
            string str = "#,##0";
            if (tizedesek > 0)
            {
                str = str + ".";
                for (int i = 0; i < tizedesek; i++)
                {
                    str = str + "0";
                }
            }
            return str;
        }

        /// <summary>
        /// Codes 1 to 3 map to fixed status labels; 0 and any other code give an empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetCRMStatuszString(byte id)
        {
            switch (id)
            {
                case 0:
                    return "";

                case 1:
                    return "Új";

                case 2:
                    return "Folyamatban";

                case 3:
                    return "Lezárva";
            }
            return string.Empty;
        }

        /// <summary>
        /// True only when every character passes char.IsLetterOrDigit, which accepts any Unicode
        /// letter. An empty string gives true, and s must not be null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsLetterOrDigit(string s)
        {
            bool flag = true;
            for (int index = 0; index < s.Length; index++)
            {
                flag &= char.IsLetterOrDigit(s[index]);
            }
            return flag;
        }

        /// <summary>
        /// Joins the numbers with commas and no spaces: {1, 2, 3} gives "1,2,3", an empty array
        /// gives "", and a null array throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ConvertIntArrayToString(int[] intArray)
        {
            return string.Join(",", new List<int>(intArray).ConvertAll(i => i.ToString()).ToArray());
        }

        /// <summary>
        /// Rounds to a whole number with halves away from zero: 2.5 gives 3 and -2.5 gives -3,
        /// where Math.Round's default would give 2 and -2.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double mker_expround(double y)
        {
            return Math.Round(y, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Rounds szam according to k. Values 0 to 4 keep that many decimals; 5, 10, 100 and 1000
        /// round to the nearest multiple of that number; any other k returns szam unchanged.
        /// Example: k = 1 with 1.25 goes 12.5 -&gt; 13 -&gt; 1.3, and k = 5 with 12.5 goes 2.5
        /// -&gt; 3 -&gt; 15.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double RoundToPrecision(double szam, ushort k)// Digit Round
        {
            double num;
            bool flag = (k == 5);
            if (flag)
            {
                num = mker_expround(szam / 5) * 5;
            }
            else
            {
                bool flag2 = (k == 4);
                if (flag2)
                {
                    num = mker_expround(szam * 10000) / 10000;
                }
                else
                {
                    bool flag3 = (k == 3);
                    if (flag3)
                    {
                        num = mker_expround(szam * 1000) / 1000;
                    }
                    else
                    {
                        bool flag4 = (k == 2);
                        if (flag4)
                        {
                            num = mker_expround(szam * 100) / 100;
                        }
                        else
                        {
                            bool flag5 = (k == 1);
                            if (flag5)
                            {
                                num = mker_expround(szam * 10) / 10;
                            }
                            else
                            {
                                bool flag6 = (k == 0);
                                if (flag6)
                                {
                                    num = mker_expround(szam);
                                }
                                else
                                {
                                    if ((k == 10))
                                    {
                                        num = mker_expround(szam / 10) * 10;
                                    }
                                    else
                                    {
                                        if ((k == 100))
                                        {
                                            num = mker_expround(szam / 100) * 100;
                                        }
                                        else
                                        {
                                            if ((k == 1000))
                                            {
                                                num = mker_expround(szam / 1000) * 1000;
                                            }
                                            else
                                            {
                                                num = szam;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            
            return num;
        }

        /// <summary>
        /// Treats vizsgalt as a comma-separated list and returns true when any trimmed item equals
        /// the trimmed szam. ("1, 2,3", "2") is true, ("12", "2") is false, and an empty vizsgalt
        /// gives false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SzamMeglel(string vizsgalt, string szam)
        {
            bool flag = false;
            if (vizsgalt.Length != 0)
            {
                string str = "";
                string str2 = "";
                int num = 1;
                int length = vizsgalt.Length;
                for (int i = num; i <= length; i++)
                {
                    str2 = vizsgalt.Substring(i - 1, 1);
                    if (str2 != ",")
                    {
                        str = str + str2;
                    }
                    // An item ends at each comma and also at the final character, so a last item
                    // without a trailing comma is still compared.
                    if ((str2 == ",") || (i == vizsgalt.Length))
                    {
                        if (str.Trim() == szam.Trim())
                        {
                            flag = true;
                        }
                        else
                        {
                            str = "";
                        }
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// Upper-cases s one character at a time. The listed accented vowels are mapped explicitly;
        /// every other character goes through string.ToUpper in the current culture.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string HunUpperCase(string s)
        {
            string str = "";
            int num = s.Length - 1;
            for (int i = 0; i <= num; i++)
            {
                switch (s[i])
                {
                    case 'é':
                        str = str + "É";
                        break;

                    case 'á':
                        str = str + "Á";
                        break;

                    case 'ű':
                        str = str + "Ű";
                        break;

                    case 'ő':
                        str = str + "Ő";
                        break;

                    case 'ú':
                        str = str + "Ú";
                        break;

                    case 'ö':
                        str = str + "Ö";
                        break;

                    case 'ü':
                        str = str + "Ü";
                        break;

                    case 'ó':
                        str = str + "Ó";
                        break;

                    case 'í':
                        str = str + "Í";
                        break;

                    default:
                        str = str + s.Substring(i, 1).ToUpper();
                        break;
                }
            }
            return str;
        }

        /// <summary>
        /// Lower-cases each character and replaces the accented vowels with plain letters. Those
        /// replacements are upper-case, except 'í', which becomes lower-case 'i'. Example: "Árvíz"
        /// gives "Arviz".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string HunUpperCase2EnglisCase(string s)
        {
            string text1 = string.Empty;
            int num2 = s.Length - 1;
            for (int i = 0; i <= num2; i++)
            {
                string text2 = s[i].ToString().ToLower();
                string str2 = text2;
                switch (str2)
                {
                    case "é":
                        text1 = text1 + "E";
                        break;
                    case "á":
                        text1 = text1 + "A";
                        break;
                    case "ű":
                        text1 = text1 + "U";
                        break;
                    case "ő":
                        text1 = text1 + "O";
                        break;
                    case "ú":
                        text1 = text1 + "U";
                        break;
                    case "ö":
                        text1 = text1 + "O";
                        break;
                    case "ü":
                        text1 = text1 + "U";
                        break;
                    case "ó":
                        text1 = text1 + "O";
                        break;
                    case "í":
                        text1 = text1 + "i";
                        break;
                    default:
                        text1 = text1 + s[i].ToString().ToLower();
                        break;
                }
            }
            return text1;
        }

        /// <summary>
        /// Wraps s in single quotes after dropping every ';' and doubling every single quote, so
        /// a'b;c becomes 'a''bc'.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string FibQuotedStr(string s)
        {
            string str = "";
            str = str + "'";
            int num = s.Length - 1;
            for (int i = 0; i <= num; i++)
            {
                if (s[i] != ';')
                {
                    if (s[i] == '\'')
                    {
                        str = str + "''";
                    }
                    else
                    {
                        str = str + s[i].ToString();
                    }
                }
            }
            str = str + "'";
         
            return str;
        }

        /// <summary>
        /// Applies the same cleaning as FibQuotedStr, without the surrounding quotes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string FibStr(string s)
        {
            string str = "";
            int num = s.Length - 1;
            for (int i = 0; i <= num; i++)
            {
                if (s[i] != ';')
                {
                    if (s[i] == '\'')
                    {
                        str = str + "''";
                    }
                    else
                    {
                        str = str + s[i].ToString();
                    }
                }
            }
          
            return str;
        }

        /// <summary>
        /// Formats Value through a composite format such as "{0:0.00}" with '.' as the decimal
        /// separator, whatever the current culture; 3.14159 gives "3.14".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string FibFormatFloat(string Format, double Value)
        {
            string str;
            NumberFormatInfo provider = new NumberFormatInfo();
            provider.NumberDecimalSeparator = ".";
            str = string.Format(provider, Format, Value);
           
            return str;
        }

        /// <summary>
        /// Appends a trailing backslash to dir in place when it lacks one. An empty dir throws,
        /// because Substring would start at -1.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Teljesutvonal(ref string dir)
        {
            bool flag = dir.Substring(dir.Length - 1, 1) != @"\";
            if (flag)
            {
                dir = dir + @"\";
            }
          
        }

        /// <summary>
        /// Returns dir with a trailing backslash, under the same rules as the ref overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Teljesutvonal(string dir)//Return the full directory path
        {
            bool flag = dir.Substring(dir.Length - 1, 1) != @"\";
            if (flag)
            {
                return (dir + @"\");
            }
          
            return dir;
        }

        /// <summary>
        /// Only exact values map: Bold to 2, Italic to 1 and Bold|Italic to 3. Any other
        /// combination, including ones with Underline or Strikeout, gives 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ushort StyleToInt(FontStyle fStyle)
        {
            ushort num = 0;
            if ((fStyle == FontStyle.Bold))
            {
                num = 2;
            }
            if ((fStyle == FontStyle.Italic))
            {
                num = 1;
            }
            if ((fStyle == (FontStyle.Bold | FontStyle.Italic)))
            {
                num = 3;
            }
           
            return num;
        }

        /// <summary>
        /// Reverses StyleToInt for 0 to 3; any other number gives Regular.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FontStyle IntToStyle(int iStyle)
        {
            FontStyle regular = FontStyle.Regular;
            if ((iStyle == 0))
            {
                regular = FontStyle.Regular;
            }
            if ((iStyle == 2))
            {
                regular = FontStyle.Bold;
            }
            if ((iStyle == 1))
            {
                regular = FontStyle.Italic;
            }
            if ((iStyle == 3))
            {
                regular = FontStyle.Bold | FontStyle.Italic;
            }
            return regular;
        }

        /// <summary>
        /// Loads profilelist as XML and returns the text of the element pname under a root named
        /// profil. A null or malformed profile, or a missing element, returns def.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string FindStringParam(string profilelist, string pname, string def)
        {
            XmlDocument document = new XmlDocument();
            StringReader input = new StringReader((profilelist ?? ""));
            XmlTextReader reader = new XmlTextReader(input);
            reader.XmlResolver = null;
            try
            {
                document.Load(reader);
                // pname goes into the XPath as written, so it must be a valid element name;
                // otherwise SelectSingleNode throws and def is returned.
                XmlNode node = document.SelectSingleNode("profil/" + pname);
                if (node != null) return node.InnerText;
                return def;
            }
            catch
            {
                return def;
            }
          
        }

        /// <summary>
        /// Reads the element as text, using def's own text as the fallback, and passes that text
        /// and def to StringExtensions.StrToIntDef.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int FindIntegerParam(string profilelist, string pname, int def)
        {
            int num = 0;
            string kod = FindStringParam(profilelist, pname, def.ToString());
            num = StringExtensions.StrToIntDef(kod, def);
           
            return num;
        }

        /// <summary>
        /// Follows the same path as FindIntegerParam, through StringExtensions.StrToBooleanDef.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool FindBooleanParam(string profilelist, string pname, bool def)
        {
            bool flag;
            string kod = FindStringParam(profilelist, pname, def.ToString());
            flag = StringExtensions.StrToBooleanDef(kod, def);
          
            return flag;
        }

        /// <summary>
        /// Joins year, month and day with dots, passing each through StringExtensions.strzero with
        /// widths 4, 2 and 2; the time part is ignored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string FibDateToStr(DateTime d)
        {
            string str;
            str = StringExtensions.strzero(d.Year.ToString(), 4) + "." + StringExtensions.strzero(d.Month.ToString(), 2) + "." + StringExtensions.strzero(d.Day.ToString(), 2);
          
            return str;
        }

        /// <summary>
        /// Returns szor tab characters, the same character as Delimiter; zero or a negative count
        /// gives "".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string RepeatText(short szor)
        {
            string str = "";
            short num2 = szor;
            for (short i = 1; i <= num2; i = (short)(i + 1))
            {
                str = str + '\t';
            }
            return str;
        }

        /// <summary>
        /// Increments the run of digits at the end of aSorSzam and keeps the prefix. "ABC099"
        /// becomes "ABC100" and "999" becomes "1000". A string with no trailing digits, or an empty
        /// one, comes back unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string IncrementBizAzon(string aSorSzam)
        {
            object[] arg = new object[] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };
            string str = "";
            bool flag = false;
            int i = aSorSzam.Length;
            // Scans from the end, collecting digits until the first non-digit. At that point i has
            // already stepped onto the non-digit, and the later i++ puts it back into the prefix.
            while ((i > 0) && !flag)
            {
                if (new ArrayList(arg).Contains(aSorSzam[i - 1].ToString()))
                {
                    str = aSorSzam[i - 1].ToString() + str;
                }
                else
                {
                    flag = true;
                }
                i--;
            }
            if (str != "")
            {
                // decimal.Parse drops leading zeros, so "099" becomes 100. A run longer than 28
                // digits can exceed decimal's range and throw.
                string str2 = string.Format("{0}", decimal.Parse(str) + 1);
                // When the new number is shorter than the old run, the length difference goes to
                // StringExtensions.replicate to rebuild the leading zeros, as for "009", whose
                // successor is "10".
                bool flag2 = str.Length > str2.Length;
                if (flag2)
                {
                    str = StringExtensions.replicate(str, "0", str.Length - str2.Length) + str2;
                }
                else
                {
                    str = str2;
                }
            }
            if (flag)
            {
                i++;
            }
            
            return aSorSzam.Substring(0, i) + str;
        }

        /// <summary>
        /// Keeps only the ASCII digits 0 to 9, compared as one-character strings, so other Unicode
        /// digits are dropped: "12-ab 3" gives "123".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string KeepDigits(string src)
        {
            object[] arg = new object[] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };
            string str = "";
            int num = src.Length - 1;
            for (int i = 0; i <= num; i++)
            {
                if (new ArrayList(arg).Contains(src[i].ToString()))
                {
                    str = str + src[i].ToString();
                }
            }
           
            return str;
        }

        /// <summary>
        /// Returns the directory of the file holding this assembly's first module, with a trailing
        /// backslash, since Path.GetDirectoryName returns none.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string AbsPath()
        {
            string fullyQualifiedName = Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName;
            return (Path.GetDirectoryName(fullyQualifiedName) + @"\");
        }

        /// <summary>
        /// Static constructor: honapok starts as 14 empty strings.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static strproc()
        {
            honapok = new string[] { "", "", "", "", "", "", "", "", "", "", "", "", "", "" };
        }

        // Fields
        public static string[] honapok;
        /// <summary>
        /// This is the tab character that RepeatText repeats.
        /// </summary>
        public const string Delimiter = "\t";
        public const string NamespacePrefix = "inft:";
    }
}
