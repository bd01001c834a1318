// Stand-in for the Microsoft Script Control COM object (MSScriptControl.ScriptControlClass, not
// served). It runs the straight-line VBScript of a formula: AddCode keeps Function ... End Function
// blocks whose bodies are assignments ("x = expr", Dim lines skipped); Eval runs "Name()" by
// working out the assignments in order, with the function's own name as its result, and any other
// text as an expression. Expressions are evaluated by System.Data.DataTable.Compute after the
// VBScript forms are turned into its own ("..." strings, & joining, Mod). Any other statement
// raises NotSupportedException, as a script error would.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace MSScriptControl
{
    public class ScriptControlClass
    {
        private readonly Dictionary<string, List<string>> fuggvenyek = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);

        public string Language { get; set; }

        public bool UseSafeSubset { get; set; }

        public void AddCode(string Code)
        {
            List<string> torzs = null;
            string nev = null;
            foreach (string sor in Code.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string s = sor.Trim();
                if (s.Length == 0 || s.StartsWith("'") || s.StartsWith("Dim ", StringComparison.OrdinalIgnoreCase)) continue;
                Match m = Regex.Match(s, @"^(Public\s+|Private\s+)?Function\s+(\w+)\s*(\(\s*\))?$", RegexOptions.IgnoreCase);
                if (m.Success) { nev = m.Groups[2].Value; torzs = new List<string>(); continue; }
                if (Regex.IsMatch(s, @"^End\s+Function$", RegexOptions.IgnoreCase))
                {
                    if (nev == null) throw new NotSupportedException("End Function without Function");
                    fuggvenyek[nev] = torzs; nev = null; torzs = null; continue;
                }
                if (torzs == null) throw new NotSupportedException("Statement outside a function: " + s);
                torzs.Add(s);
            }
            if (nev != null) throw new NotSupportedException("Function " + nev + " has no End Function");
        }

        public object Eval(string Expression)
        {
            Match m = Regex.Match(Expression.Trim(), @"^(\w+)\s*(\(\s*\))?$");
            if (m.Success && fuggvenyek.ContainsKey(m.Groups[1].Value)) return Futtat(m.Groups[1].Value);
            return Kiertekel(Expression, new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase));
        }

        private object Futtat(string nev)
        {
            Dictionary<string, object> valtozok = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (string s in fuggvenyek[nev])
            {
                Match m = Regex.Match(s, @"^(\w+)\s*=(.*)$");
                if (!m.Success) throw new NotSupportedException("Statement not supported: " + s);
                valtozok[m.Groups[1].Value] = Kiertekel(m.Groups[2].Value, valtozok);
            }
            // A function that never sets its own name returns Empty, which the caller sees as null.
            object ret;
            return valtozok.TryGetValue(nev, out ret) ? ret : null;
        }

        private static object Kiertekel(string kif, Dictionary<string, object> valtozok)
        {
            StringBuilder sb = new StringBuilder();
            int i = 0;
            while (i < kif.Length)
            {
                char c = kif[i];
                if (c == '"')
                {
                    // "..." with "" inside becomes '...' with '' inside.
                    StringBuilder lit = new StringBuilder();
                    i++;
                    while (i < kif.Length && !(kif[i] == '"' && (i + 1 >= kif.Length || kif[i + 1] != '"')))
                    {
                        if (kif[i] == '"') i++;
                        lit.Append(kif[i]);
                        i++;
                    }
                    i++;
                    sb.Append('\'').Append(lit.ToString().Replace("'", "''")).Append('\'');
                }
                else if (c == '&') { sb.Append('+'); i++; }
                else if (char.IsLetter(c) || c == '_')
                {
                    int start = i;
                    while (i < kif.Length && (char.IsLetterOrDigit(kif[i]) || kif[i] == '_')) i++;
                    string szo = kif.Substring(start, i - start);
                    object v;
                    if (valtozok.TryGetValue(szo, out v)) sb.Append(Literal(v));
                    else if (szo.Equals("Mod", StringComparison.OrdinalIgnoreCase)) sb.Append('%');
                    else sb.Append(szo);
                }
                else { sb.Append(c); i++; }
            }
            return new DataTable().Compute(sb.ToString(), null);
        }

        private static string Literal(object v)
        {
            if (v == null || v is DBNull) return "''";
            if (v is string) return "'" + ((string)v).Replace("'", "''") + "'";
            if (v is bool) return (bool)v ? "true" : "false";
            if (v is DateTime) return "#" + ((DateTime)v).ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture) + "#";
            return Convert.ToString(v, CultureInfo.InvariantCulture);
        }
    }
}
