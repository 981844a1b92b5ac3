// The maker's JSON codec: objects become Hashtables, arrays ArrayLists, numbers int/long/double; classes map by public fields.
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Text;
using LitJson;

namespace Paca.Utils
{
    public static class JsonSerializer
    {
        /// <summary>
        /// The invariant culture keeps '.' as the decimal point, whatever the device locale.
        /// </summary>
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static string Encode(object o)
        {
            StringBuilder sb = new StringBuilder();
            Write(sb, o);
            return sb.ToString();
        }

        public static T Decode<T>(string json)
        {
            // To can return null when the shape does not match, so Decode<Hashtable>("[1]") gives
            // null rather than throwing.
            return (T)To(Plain(JsonMapper.ToObject(json)), typeof(T));
        }

        static void Write(StringBuilder sb, object o)
        {
            if (o == null) { sb.Append("null"); return; }
            // Strings are tested before the IEnumerable branch, because a string is enumerable and
            // would otherwise become an array of chars.
            if (o is string || o is char) { Str(sb, o.ToString()); return; }
            if (o is bool) { sb.Append((bool)o ? "true" : "false"); return; }
            // Enums are written as numbers, so ResourceType.Image is written as 2.
            if (o is Enum) { sb.Append(Convert.ToInt64(o)); return; }
            // "R" keeps round-trip precision, so 0.1f is written as 0.1.
            if (o is float) { sb.Append(((float)o).ToString("R", Inv)); return; }
            if (o is double) { sb.Append(((double)o).ToString("R", Inv)); return; }
            if (o.GetType().IsPrimitive || o is decimal) { sb.Append(Convert.ToString(o, Inv)); return; }
            bool first = true;
            // Dictionaries come before the IEnumerable branch because they are enumerable too;
            // keys become strings, so key 1 is written as "1".
            IDictionary d = o as IDictionary;
            if (d != null)
            {
                sb.Append('{');
                foreach (DictionaryEntry e in d)
                {
                    if (!first) sb.Append(',');
                    first = false;
                    Str(sb, Convert.ToString(e.Key, Inv));
                    sb.Append(':');
                    Write(sb, e.Value);
                }
                sb.Append('}');
                return;
            }
            IEnumerable list = o as IEnumerable;
            if (list != null)
            {
                sb.Append('[');
                foreach (object x in list)
                {
                    if (!first) sb.Append(',');
                    first = false;
                    Write(sb, x);
                }
                sb.Append(']');
                return;
            }
            // Any other object is written as its public instance fields only; properties and
            // [NonSerialized] fields are left out.
            sb.Append('{');
            foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (f.IsNotSerialized) continue;
                if (!first) sb.Append(',');
                first = false;
                Str(sb, f.Name);
                sb.Append(':');
                Write(sb, f.GetValue(o));
            }
            sb.Append('}');
        }

        static void Str(StringBuilder sb, string s)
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

        static object Plain(JsonData j)
        {
            if (j == null) return null;
            if (j.IsObject)
            {
                Hashtable h = new Hashtable();
                foreach (string k in j.Keys) h[k] = Plain(j[k]);
                return h;
            }
            if (j.IsArray)
            {
                ArrayList a = new ArrayList();
                for (int i = 0; i < j.Count; i++) a.Add(Plain(j[i]));
                return a;
            }
            if (j.IsString) return (string)j;
            if (j.IsBoolean) return (bool)j;
            // Checked in order int, long, double, so 5 stays an int, 5000000000 becomes a long and
            // 5.0 a double.
            if (j.IsInt) return (int)j;
            if (j.IsLong) return (long)j;
            if (j.IsDouble) return (double)j;
            return null;
        }

        static object To(object v, Type t)
        {
            // Null becomes the default for value types, such as 0 for an int field, and null for
            // all other types.
            if (v == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            // A value already of the target type is returned as it is, so Decode<Hashtable>
            // returns the Plain tree itself.
            if (t.IsInstanceOfType(v)) return v;
            if (t == typeof(string)) return Convert.ToString(v, Inv);
            // Accepts a name ("Image") or a number (2); a name that is not defined makes
            // Enum.Parse throw.
            if (t.IsEnum) return v is string ? Enum.Parse(t, (string)v) : Enum.ToObject(t, Convert.ToInt64(v));
            // Changes numeric width, such as a long going into an int field; a value out of range
            // throws OverflowException.
            if (t.IsPrimitive || t == typeof(decimal)) return Convert.ChangeType(v, t, Inv);
            ArrayList a = v as ArrayList;
            if (a != null && t.IsArray)
            {
                Array r = Array.CreateInstance(t.GetElementType(), a.Count);
                for (int i = 0; i < a.Count; i++) r.SetValue(To(a[i], t.GetElementType()), i);
                return r;
            }
            if (a != null && typeof(IList).IsAssignableFrom(t))
            {
                IList r = (IList)Activator.CreateInstance(t);
                // Elements are converted to the first generic argument, so each Hashtable becomes
                // a ProductItemData for List<ProductItemData>; non-generic lists keep their
                // elements as they are.
                Type et = t.IsGenericType ? t.GetGenericArguments()[0] : typeof(object);
                foreach (object x in a) r.Add(To(x, et));
                return r;
            }
            Hashtable h = v as Hashtable;
            // A shape mismatch, such as a string meeting a class type, gives default or null
            // instead of throwing.
            if (h == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            // Needs a public parameterless constructor; only fields named in the object are set,
            // so other fields keep their initializers and extra keys are ignored.
            object o = Activator.CreateInstance(t);
            foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (!f.IsNotSerialized && h.ContainsKey(f.Name)) f.SetValue(o, To(h[f.Name], f.FieldType));
            return o;
        }
    }
}
