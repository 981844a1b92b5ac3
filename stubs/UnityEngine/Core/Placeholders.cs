// The stand-in's scene and prefab placeholders (DESIGN.md "Scenes and prefabs are not written"), Instantiate's copy, Resources and TextAsset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;

namespace UnityEngine.StandIn
{
    public static partial class Runtime
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        static FieldInfo[] Fields(Type t)
        {
            FieldInfo[] r;
            if (fieldCache.TryGetValue(t, out r)) return r;
            var l = new List<FieldInfo>();
            for (var k = t; k != null && k != typeof(MonoBehaviour) && k != typeof(Behaviour) && k != typeof(Component) && k != typeof(Object) && k != typeof(object); k = k.BaseType)
                l.AddRange(k.GetFields(All).Where(f => !f.IsLiteral));
            return fieldCache[t] = l.ToArray();
        }
        // The scene file lists the scripts of these objects: GetComponent of a project script they lack gives null, as in Unity.
        public static void Listed(GameObject root) { foreach (var g in root.Tree(true)) g.listed = true; }
        internal static bool StandIn(Type t) { var a = t.Assembly; return a == typeof(Object).Assembly || a.GetName().Name == "Plugins"; }
        static bool Serialized(FieldInfo f)
        {
            return !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
        }
        static bool Derives(Type t, string fullName) { for (; t != null; t = t.BaseType) if (t.FullName == fullName) return true; return false; }

        internal static object New(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return FormatterServices.GetUninitializedObject(t); }
        }
        internal static Object Blank(Type t, string name) { var o = (Object)New(t); o.name = name; return o; }
        internal static Component Get(GameObject g, Type t) { foreach (var c in g.comps) if (t.IsInstanceOfType(c)) return c; return null; }
        internal static bool CanAdd(Type t) { return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface && t != typeof(Transform); }

        internal static Component AddPlaceholder(GameObject g, Type t)
        {
            batch++;
            try { var c = g.Add(t); Fill(c, 0); return c; }
            finally { EndBatch(); }
        }

        internal static GameObject NewChild(GameObject p, string name, Component owner)
        {
            var g = new GameObject(name, p.inScene) { placeholder = true, madeBy = owner, madeFor = owner == null ? null : name };
            Reparent(g, p, -1);
            if (p.tr is RectTransform) { g.ToRect(); ((RectTransform)g.tr).anchoredPosition = Vector2.zero; }
            return g;
        }

        static GameObject Top(GameObject g) { while (g.parentGo != null) g = g.parentGo; return g; }
        static IEnumerable<GameObject> Scope(GameObject g)
        {
            var top = Top(g);
            foreach (var x in top.Tree(true).ToArray()) yield return x;
            if (g.inScene) foreach (var x in objects.ToArray()) if (!x.destroyed && Top(x) != top) yield return x;
        }

        /// <summary>
        /// Unity fills serialized fields from saved scene or prefab data. This stub handles each
        /// serialized reference field that is still null, whether it holds a single object, an
        /// array or a List. It gives that field a match found by the field's name in the hierarchy,
        /// an existing component of the type, or a new child placeholder. An array or list gets
        /// just that one element.
        /// </summary>
        internal static void Fill(Component c, int depth)
        {
            if (c.filled || c.go == null || c.destroyed) return;
            c.filled = true;
            foreach (var f in Fields(c.GetType()))
            {
                if (!Serialized(f) || (StandIn(f.DeclaringType) && !f.IsDefined(typeof(SerializeField), false))) continue;
                if (f.GetValue(c) != null) continue;
                Type ft = f.FieldType, et = ft;
                // As Unity does, a field of a [Serializable] class of the project's holds an instance.
                if (ft.IsClass && !ft.IsArray && !ft.IsAbstract && !ft.IsGenericType && !typeof(Object).IsAssignableFrom(ft) && ft.IsDefined(typeof(SerializableAttribute), false)
                    && ft.Assembly != typeof(object).Assembly && ft.Assembly != typeof(Uri).Assembly) { f.SetValue(c, New(ft)); continue; }
                bool arr = ft.IsArray, list = ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>);
                if (arr) et = ft.GetElementType(); else if (list) et = ft.GetGenericArguments()[0];
                if (!typeof(Object).IsAssignableFrom(et) && !et.IsInterface) continue;
                var v = Resolve(et, f.Name, c, depth, StandIn(f.DeclaringType));
                if (v == null) continue;
                if (arr) { var a = Array.CreateInstance(et, 1); a.SetValue(v, 0); f.SetValue(c, a); }
                else if (list) { var l = (IList)Activator.CreateInstance(ft); l.Add(v); f.SetValue(c, l); }
                else f.SetValue(c, v);
            }
        }

        static object Resolve(Type t, string name, Component owner, int depth, bool own)
        {
            var g = owner.go;
            // A part made for another instance of the same script (two columns of one prefab) is its own, not shared.
            Func<GameObject, bool> others = o => o.madeBy != null && o.madeBy != owner && o.madeFor == name && o.madeBy.GetType() == owner.GetType();
            if (t == typeof(GameObject) || t == typeof(Transform) || t == typeof(RectTransform))
            {
                var x = Scope(g).FirstOrDefault(o => o.name == name && !others(o)) ?? NewChild(g, name, owner);
                if (t == typeof(GameObject)) return x;
                if (t == typeof(RectTransform)) x.ToRect();
                return x.tr;
            }
            if (typeof(Component).IsAssignableFrom(t) || t.IsInterface)
            {
                Component first = own ? Get(g, t) : null;
                if (first != null) return first;
                foreach (var o in Scope(g))
                    foreach (var c in o.comps)
                    {
                        if (!t.IsInstanceOfType(c) || others(o)) continue;
                        if (o.name == name) return c;
                        if (first == null && !(o.madeBy == owner && o.madeFor != name)) first = c;
                    }
                if (first != null && !Derives(t, "UnityEngine.EventSystems.UIBehaviour")) return first;
                if (t.IsAbstract || t.IsInterface || depth > 6) return null;
                var child = NewChild(g, name, owner);
                var n = child.Add(t);
                Fill(n, depth + 1);
                return n;
            }
            return t.IsAbstract ? null : Blank(t, name);
        }

        internal static GameObject FindOrMake(string path)
        {
            var parts = path.Trim('/').Split('/');
            Func<GameObject, bool> match = x =>
            {
                for (int i = parts.Length - 1; i >= 0; i--, x = x.parentGo) if (x == null || x.name != parts[i]) return false;
                return true;
            };
            var found = objects.Where(x => !x.destroyed && match(x)).ToList();
            if (found.Count > 0) return found.FirstOrDefault(x => x.activeInHierarchy);
            GameObject cur = null;
            for (int i = 0; i < parts.Length; i++)
            {
                var next = i == 0 ? objects.FirstOrDefault(x => !x.destroyed && x.activeInHierarchy && x.name == parts[0]) : cur.kids.FirstOrDefault(k => k.name == parts[i]);
                if (next == null) next = i == 0 ? new GameObject(parts[0], true) { placeholder = true } : NewChild(cur, parts[i], null);
                cur = next;
            }
            return cur;
        }

        // ---- Instantiate ----
        static readonly object Skip = new object();

        internal static Object Clone(Object original, Transform parent, bool worldStays, bool hasPose, Vector3 pos, Quaternion rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original is Component ? ((Component)original).go : null);
            // A plain Object that is neither a GameObject nor a Component is copied member by
            // member, so its lists and other reference fields stay shared with the original, while
            // Unity gives the copy its own serialized data.
            if (src == null) { var a = original.ShallowCopy(); a.name = original.name + "(Clone)"; return a; }
            var map = new Dictionary<Object, Object>();
            batch++;
            try
            {
                var root = CloneTree(src, map);
                foreach (var kv in map.ToArray())
                    if (kv.Key is Component && !(kv.Key.GetType() == typeof(Transform))) CopyFields(kv.Key, kv.Value, map, 0);
                root.name = src.name + "(Clone)";
                if (parent != null) Reparent(root, parent.go, -1);
                if (hasPose) { root.tr.position = pos; root.tr.rotation = rot; }
                else if (parent == null || worldStays) { root.tr.position = src.tr.position; root.tr.rotation = src.tr.rotation; }
            }
            finally { EndBatch(); }
            return map[original];
        }

        static GameObject CloneTree(GameObject s, Dictionary<Object, Object> map)
        {
            var d = new GameObject(s.name, true) { tag = s.tag, layer = s.layer, self = s.self, lp = s.lp, lr = s.lr, ls = s.ls };
            d.placeholder |= s.placeholder;
            if (s.tr is RectTransform) d.ToRect();
            map[s] = d;
            map[s.tr] = d.tr;
            foreach (var c in s.comps)
            {
                if (c is Transform) continue;
                var n = (Component)New(c.GetType());
                n.filled = true;
                var b = c as Behaviour;
                if (b != null) ((Behaviour)n).en = b.en;
                d.Attach(n);
                map[c] = n;
            }
            foreach (var k in s.kids) Reparent(CloneTree(k, map), d, -1);
            return d;
        }

        static void CopyFields(object s, object d, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in Fields(s.GetType()))
            {
                if (!StandIn(f.DeclaringType) && !Serialized(f)) continue;
                var v = CopyVal(f.GetValue(s), map, depth);
                if (v != Skip) f.SetValue(d, v);
            }
        }

        static object CopyVal(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            var o = v as Object;
            if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            var t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (v is Delegate || depth > 8) return Skip;
            // UnityEvent fields of a clone start empty in this stub, while Unity copies their
            // persistent listeners to the copy.
            if (Derives(t, "UnityEngine.Events.UnityEventBase")) return New(t);
            if (t.IsArray)
            {
                var a = (Array)v;
                if (a.Rank != 1) return Skip;
                var r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { var x = CopyVal(a.GetValue(i), map, depth + 1); if (x == Skip) return Skip; r.SetValue(x, i); }
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var r = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) { var x = CopyVal(e, map, depth + 1); if (x == Skip) return Skip; r.Add(x); }
                return r;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && t.Assembly != typeof(Uri).Assembly)
            {
                var n = New(t);
                CopyFields(v, n, map, depth + 1);
                return n;
            }
            return Skip;
        }

        // ---- Resources ----
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        internal static Object Load(string path, Type type)
        {
            var key = path + "|" + type.FullName;
            Object r;
            if (loaded.TryGetValue(key, out r) && r) return r;
            string last = path.Substring(path.LastIndexOf('/') + 1);
            // Only text is read from disk in this stub. A GameObject, an Object with no matching
            // file, or a non-abstract asset type gives a new placeholder named after the last path
            // part, where Unity returns null for a path with no asset.
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                r = LoadText(path, last);
                if (r == null && type == typeof(Object)) r = Load(path, typeof(GameObject));
            }
            else if (type == typeof(GameObject)) r = new GameObject(last, false) { placeholder = true };
            else if (typeof(Component).IsAssignableFrom(type)) r = ((GameObject)Load(path, typeof(GameObject))).GetComponent(type);
            else if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract) r = Blank(type, last);
            if (r != null) loaded[key] = r;
            return r;
        }

        static TextAsset LoadText(string path, string last)
        {
            if (ResourcesFolder == null) return null;
            var dir = Path.Combine(ResourcesFolder, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            // A file with any extension matches in this stub, while Unity makes TextAssets only
            // from its text-type extensions such as .txt, .json and .bytes.
            var file = Directory.GetFiles(dir).OrderBy(x => x, StringComparer.Ordinal).FirstOrDefault(x => Path.GetFileNameWithoutExtension(x) == last);
            if (file == null) return null;
            return new TextAsset { data = File.ReadAllBytes(file), name = last };
        }
    }
}

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) { return StandIn.Runtime.Load(path, typeof(Object)); }
        public static Object Load(string path, Type systemTypeInstance) { return StandIn.Runtime.Load(path, systemTypeInstance); }
        public static T Load<T>(string path) where T : Object { return (T)StandIn.Runtime.Load(path, typeof(T)); }
    }

    public class TextAsset : Object
    {
        internal byte[] data = new byte[0];
        public TextAsset() { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
        public byte[] bytes { get { return data; } }
        public string text { get { using (var r = new StreamReader(new MemoryStream(data), Encoding.UTF8, true)) return r.ReadToEnd(); } }
        public override string ToString() { return text; }
    }
}
