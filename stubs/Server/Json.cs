// Backend stand-in: a small JSON reader/writer (objects as Dictionary<string, object>, arrays as List<object>).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Server
{
    public class JObj : Dictionary<string, object>
    {
        public new object this[string key]
        {
            get { object o; return TryGetValue(key, out o) ? o : null; }
            set { base[key] = value; }
        }
        public JObj Obj(string key) { object o; return TryGetValue(key, out o) ? o as JObj : null; }
        public List<object> Arr(string key) { object o; return TryGetValue(key, out o) ? o as List<object> : null; }
        public string Str(string key) { object o; return TryGetValue(key, out o) && o != null ? Json.Text(o) : string.Empty; }
        public int Int(string key, int def)
        {
            int i;
            return int.TryParse(Str(key), NumberStyles.Any, CultureInfo.InvariantCulture, out i) ? i : def;
        }
    }

    public static class Json
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static string Text(object o)
        {
            if (o is string) return (string)o;
            if (o is bool) return (bool)o ? "true" : "false";
            if (o is double) return ((double)o).ToString("R", Inv);
            if (o is IConvertible) return Convert.ToString(o, Inv);
            return Write(o);
        }

        public static object Parse(string s)
        {
            int i = 0;
            object v = Value(s, ref i);
            Ws(s, ref i);
            if (i != s.Length) throw new FormatException("trailing text at " + i);
            return v;
        }

        static void Ws(string s, ref int i) { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }

        static object Value(string s, ref int i)
        {
            Ws(s, ref i);
            if (i >= s.Length) throw new FormatException("unexpected end");
            char c = s[i];
            if (c == '{')
            {
                JObj o = new JObj();
                i++; Ws(s, ref i);
                if (s[i] == '}') { i++; return o; }
                while (true)
                {
                    Ws(s, ref i);
                    string k = StrLit(s, ref i);
                    Ws(s, ref i);
                    if (s[i++] != ':') throw new FormatException("':' expected at " + (i - 1));
                    o[k] = Value(s, ref i);
                    Ws(s, ref i);
                    if (s[i] == ',') { i++; continue; }
                    if (s[i++] == '}') return o;
                    throw new FormatException("',' or '}' expected at " + (i - 1));
                }
            }
            if (c == '[')
            {
                List<object> a = new List<object>();
                i++; Ws(s, ref i);
                if (s[i] == ']') { i++; return a; }
                while (true)
                {
                    a.Add(Value(s, ref i));
                    Ws(s, ref i);
                    if (s[i] == ',') { i++; continue; }
                    if (s[i++] == ']') return a;
                    throw new FormatException("',' or ']' expected at " + (i - 1));
                }
            }
            if (c == '"') return StrLit(s, ref i);
            if (string.CompareOrdinal(s, i, "true", 0, 4) == 0) { i += 4; return true; }
            if (string.CompareOrdinal(s, i, "false", 0, 5) == 0) { i += 5; return false; }
            if (string.CompareOrdinal(s, i, "null", 0, 4) == 0) { i += 4; return null; }
            int st = i;
            while (i < s.Length && "+-0123456789.eE".IndexOf(s[i]) >= 0) i++;
            string n = s.Substring(st, i - st);
            long l;
            if (n.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && long.TryParse(n, NumberStyles.AllowLeadingSign, Inv, out l)) return l;
            return double.Parse(n, NumberStyles.Float, Inv);
        }

        static string StrLit(string s, ref int i)
        {
            if (s[i] != '"') throw new FormatException("string expected at " + i);
            StringBuilder sb = new StringBuilder();
            i++;
            while (s[i] != '"')
            {
                char c = s[i++];
                if (c != '\\') { sb.Append(c); continue; }
                c = s[i++];
                switch (c)
                {
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u': sb.Append((char)Convert.ToInt32(s.Substring(i, 4), 16)); i += 4; break;
                    default: sb.Append(c); break;
                }
            }
            i++;
            return sb.ToString();
        }

        public static string Write(object o)
        {
            StringBuilder sb = new StringBuilder();
            Write(sb, o);
            return sb.ToString();
        }

        static void Write(StringBuilder sb, object o)
        {
            if (o == null) sb.Append("null");
            else if (o is string) Quote(sb, (string)o);
            else if (o is bool) sb.Append((bool)o ? "true" : "false");
            else if (o is double || o is float) sb.Append(Convert.ToDouble(o).ToString("R", Inv));
            else if (o is IDictionary)
            {
                sb.Append('{');
                bool first = true;
                foreach (DictionaryEntry e in (IDictionary)o)
                {
                    if (!first) sb.Append(',');
                    first = false;
                    Quote(sb, Convert.ToString(e.Key, Inv));
                    sb.Append(':');
                    Write(sb, e.Value);
                }
                sb.Append('}');
            }
            else if (o is IEnumerable)
            {
                sb.Append('[');
                bool first = true;
                foreach (object x in (IEnumerable)o)
                {
                    if (!first) sb.Append(',');
                    first = false;
                    Write(sb, x);
                }
                sb.Append(']');
            }
            else sb.Append(Convert.ToString(o, Inv));
        }

        static void Quote(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                if (c == '"' || c == '\\') sb.Append('\\').Append(c);
                else if (c == '\n') sb.Append("\\n");
                else if (c == '\r') sb.Append("\\r");
                else if (c == '\t') sb.Append("\\t");
                else if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                else sb.Append(c);
            }
            sb.Append('"');
        }

        public static object Clone(object o)
        {
            JObj d = o as JObj;
            if (d != null)
            {
                JObj c = new JObj();
                foreach (KeyValuePair<string, object> e in d) c[e.Key] = Clone(e.Value);
                return c;
            }
            List<object> a = o as List<object>;
            if (a != null) return a.ConvertAll(Clone);
            return o;
        }
    }
}
