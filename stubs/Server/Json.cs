// Backend stand-in: JSON through LitJson, held as Dictionary<string, object> objects and List<object> arrays.
using System;
using System.Collections.Generic;
using System.Globalization;
using LitJson;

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
        public static string Text(object o)
        {
            if (o is string) return (string)o;
            if (o is bool) return (bool)o ? "true" : "false";
            if (o is double) return ((double)o).ToString("R", CultureInfo.InvariantCulture);
            if (o is IConvertible) return Convert.ToString(o, CultureInfo.InvariantCulture);
            return Write(o);
        }

        public static object Parse(string s) { return Tree(JsonMapper.ToObject(s)); }

        static object Tree(JsonData d)
        {
            if (d == null) return null;
            if (d.IsObject)
            {
                JObj o = new JObj();
                foreach (string k in d.Keys) o[k] = Tree(d[k]);
                return o;
            }
            if (d.IsArray)
            {
                List<object> a = new List<object>();
                foreach (JsonData x in d) a.Add(Tree(x));
                return a;
            }
            if (d.IsString) return (string)d;
            if (d.IsBoolean) return (bool)d;
            if (d.IsDouble) return (double)d;
            return d.IsInt ? (int)d : (long)d;
        }

        public static string Write(object o) { return JsonMapper.ToJson(o); }

        public static object Clone(object o) { return o == null ? null : Parse(Write(o)); }
    }
}
