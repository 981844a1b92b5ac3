// Stand-in for UnityEngine.GameObject: hierarchy data, activity, components, Find.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal Transform tr;
        internal readonly List<Component> comps = new List<Component>();
        internal GameObject parentGo;
        internal readonly List<GameObject> kids = new List<GameObject>();
        internal Vector3 lp, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;
        internal bool self = true, inScene, placeholder, keep, listed;
        internal Component madeBy;
        internal string madeFor;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] components) : this(name, true) { foreach (var t in components) AddComponent(t); }
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            placeholder = Runtime.building;
            tr = new Transform();
            Attach(tr);
            if (inScene) Runtime.objects.Add(this);
        }

        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws when a tag that is not defined
        /// is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool CompareTag(string tag) { return this.tag == tag; }

        internal bool ActiveChain { get { return self && (parentGo == null || parentGo.ActiveChain); } }
        public bool activeSelf { get { return self; } }
        public bool activeInHierarchy { get { return inScene && !destroyed && ActiveChain; } }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        public void SetActive(bool value)
        {
            if (self == value) return;
            self = value;
            Runtime.Refresh(this);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            comps.Add(c);
            var mb = c as MonoBehaviour;
            if (mb != null && inScene) Runtime.behaviours.Add(mb);
            if (Runtime.batch > 0) { c.deferred = true; Runtime.pending.Add(c); }
        }

        internal void ToRect()
        {
            if (tr is RectTransform) return;
            var r = new RectTransform();
            r.go = this;
            comps[comps.IndexOf(tr)] = r;
            var p = lp;
            tr = r;
            r.localPosition = p;
        }

        internal static bool NeedsRect(Type t)
        {
            for (; t != null; t = t.BaseType)
                if (t.FullName == "UnityEngine.EventSystems.UIBehaviour" || t.FullName == "UnityEngine.Canvas") return true;
            return false;
        }

        internal Component Add(Type t)
        {
            if (t == typeof(Transform)) return tr;
            if (t == typeof(RectTransform)) { ToRect(); return tr; }
            if (t.IsAbstract || t.IsInterface || !typeof(Component).IsAssignableFrom(t)) { Debug.LogError("AddComponent: cannot add " + t.Name); return null; }
            if (NeedsRect(t)) ToRect();
            foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var rt in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (rt != null && !rt.IsAbstract && Runtime.Get(this, rt) == null) Add(rt);
            var c = (Component)Runtime.New(t);
            Attach(c);
            if (t.FullName == "UnityEngine.Canvas" && parentGo == null)
            {
                var rt = (RectTransform)tr;
                rt.anchorMin = rt.anchorMax = Vector2.zero;
                rt.sizeDelta = new Vector2(Screen.width, Screen.height);
                rt.anchoredPosition = rt.sizeDelta / 2f;
            }
            var mb = c as MonoBehaviour;
            if (mb != null && !c.deferred) Runtime.UpdateState(mb);
            return c;
        }

        public Component AddComponent(Type componentType) { return Add(componentType); }
        public T AddComponent<T>() where T : Component { return (T)Add(typeof(T)); }

        public Component GetComponent(Type type)
        {
            var c = Runtime.Get(this, type);
            // On an object made while Runtime.building was set, a component that is not found may
            // be supplied by Runtime.AddPlaceholder instead of null, whereas Unity's GetComponent
            // only returns null for a missing component.
            if (c == null && placeholder && !destroyed && Runtime.CanAdd(type) && (!listed || Runtime.StandIn(type))) c = Runtime.AddPlaceholder(this, type);
            return c;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(string type) { return comps.FirstOrDefault(c => c.GetType().Name == type); }
        public Component[] GetComponents(Type type) { return comps.Where(type.IsInstanceOfType).ToArray(); }
        public T[] GetComponents<T>() { return comps.OfType<T>().ToArray(); }
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(comps.OfType<T>()); }

        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !ActiveChain) yield break;
            yield return this;
            foreach (var k in kids.ToArray())
                foreach (var x in k.Tree(includeInactive)) yield return x;
        }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            var c = GetComponentsInChildren(type, includeInactive).FirstOrDefault();
            // Prefab content: an engine part (a button's label Text) is made on first lookup; the project's own scripts are only found.
            if (c == null && placeholder && !destroyed && type.Assembly == typeof(GameObject).Assembly && Runtime.CanAdd(type)) c = Runtime.NewChild(this, type.Name, null).GetComponent(type);
            return c;
        }
        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            return Tree(includeInactive).SelectMany(g => g.comps).Where(type.IsInstanceOfType).ToArray();
        }
        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public Component GetComponentInParent(Type type)
        {
            for (var g = this; g != null; g = g.parentGo)
                if (g.ActiveChain) { var c = Runtime.Get(g, type); if (c != null) return c; }
            return null;
        }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var r = new List<T>();
            for (var g = this; g != null; g = g.parentGo) if (includeInactive || g.ActiveChain) r.AddRange(g.comps.OfType<T>());
            return r.ToArray();
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool any = false;
            foreach (var mb in comps.OfType<MonoBehaviour>().ToArray()) any |= Runtime.Message(mb, methodName, value, true);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        /// <summary>
        /// The options argument is ignored and no error is ever logged, whereas under
        /// RequireReceiver Unity logs an error when no component in the hierarchy receives the
        /// message.
        /// </summary>
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            foreach (var g in Tree(true).ToArray()) g.SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
        }

        public static GameObject Find(string name) { return Runtime.FindOrMake(name); }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        /// <summary>
        /// A tag that is not defined simply matches nothing here and gives an empty array, whereas
        /// Unity throws for it.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Runtime.objects.Where(g => !g.destroyed && g.activeInHierarchy && g.tag == tag).ToArray();
        }
    }
}
