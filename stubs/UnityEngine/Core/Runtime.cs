// The stand-in's own host API (UnityEngine.StandIn.Runtime): frame loop, lifecycle, coroutines, destroy, scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
    public static partial class Runtime
    {
        /// <summary>
        /// Each frame advances time by exactly this much, scaled by Time.timeScale, while Unity
        /// measures the real time elapsed per frame.
        /// </summary>
        public const float FrameTime = 1f / 30f;
        public static string RunFolder;
        public static string ResourcesFolder;
        public static Vector3 MousePosition;
        public static bool[] MouseButtons = new bool[3];
        public static List<Touch> Touches = new List<Touch>();
        public static HashSet<KeyCode> Keys = new HashSet<KeyCode>();
        public static event Action BeforeUpdate;
        public static bool Quit;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Component> pending = new List<Component>();
        internal static bool building;
        internal static int batch;
        static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();

        internal class Invocation { public MonoBehaviour mb; public string name; public float at, rate; }

        class SceneDef { public int index; public string name; public Action build; }
        static readonly List<SceneDef> scenes = new List<SceneDef>();
        internal static Scene active = new Scene(-1, "");
        static SceneDef nextScene;
        static AsyncOperation nextOp;
        static bool anyLoaded;

        public static void AddScene(int buildIndex, string name, Action build) { scenes.Add(new SceneDef { index = buildIndex, name = name, build = build }); }
        public static void LoadFirst(int buildIndex) { DoLoad(scenes.First(s => s.index == buildIndex)); }
        public static List<GameObject> Roots() { return objects.Where(g => !g.destroyed && g.parentGo == null).ToList(); }
        internal static int SceneCount { get { return scenes.Count; } }

        internal static AsyncOperation RequestLoad(int index, string name, bool async)
        {
            var d = scenes.FirstOrDefault(s => name != null ? s.name == name : s.index == index);
            if (d == null) { Debug.LogError("Scene '" + (name ?? index.ToString()) + "' couldn't be loaded because it has not been added to the build settings"); return null; }
            nextScene = d;
            nextOp = async ? new AsyncOperation() : null;
            return nextOp;
        }

        static void LoadPending()
        {
            if (nextScene == null) return;
            var op = nextOp;
            if (op != null)
            {
                // Progress climbs by 0.3 per call and stops at 0.9 (0.3, 0.6, 0.9), so a load with
                // activation allowed lands on the third call, while Unity's progress follows the
                // real load.
                op.prog = Math.Min(0.9f, op.prog + 0.3f);
                if (op.prog < 0.9f || !op.allowSceneActivation) return;
            }
            var d = nextScene;
            nextScene = null; nextOp = null;
            DoLoad(d);
            if (op != null) { op.prog = 1f; op.done = true; }
        }

        static void DoLoad(SceneDef d)
        {
            foreach (var g in Roots()) if (!g.keep) DestroyNow(g);
            active = new Scene(d.index, d.name);
            anyLoaded = true;
            Time.levelStart = Time.t;
            batch++;
            building = true;
            try { if (d.build != null) d.build(); }
            catch (Exception e) { Debug.LogException(e); }
            for (int i = 0; i < pending.Count; i++) if (!(pending[i] is Transform)) Fill(pending[i], 0);
            building = false;
            EndBatch();
        }

        public static void Frame()
        {
            if (!anyLoaded) LoadPending();
            Time.frameCount++;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.unscaledDeltaTime = FrameTime;
            Time.t += Time.deltaTime;
            Time.rt += FrameTime;
            Input.Sample();
            for (int pass = 0; pass < 10; pass++)
            {
                var todo = behaviours.Where(b => !b.destroyed && !b.started && b.isOn).ToArray();
                if (todo.Length == 0) break;
                foreach (var b in todo) if (!b.started && b.isOn && !b.destroyed) { b.started = true; Send(b, "Start"); }
            }
            // FixedUpdate runs exactly once per frame in this stub, while Unity runs it zero or
            // more times per frame on its own fixed timestep.
            Call("FixedUpdate");
            Resume(1);
            // As in Unity, the physics step (triggers) and the plug-ins' own updates (gestures) come after FixedUpdate.
            var h = BeforeUpdate;
            if (h != null) { try { h(); } catch (Exception e) { Debug.LogException(e); } }
            Call("Update");
            RunInvokes();
            Resume(0);
            Call("LateUpdate");
            // OnGUI is sent once per frame in this stub, while Unity calls it once for each GUI
            // event, often several times per frame.
            Call("OnGUI");
            Resume(2);
            var due = destroys.Where(x => x.Value <= Time.t + 1e-6).ToList();
            destroys.RemoveAll(due.Contains);
            foreach (var x in due) DestroyNow(x.Key);
            LoadPending();
        }

        static void Call(string msg)
        {
            foreach (var b in behaviours.ToArray())
                if (!b.destroyed && b.started && b.isOn && b.go.activeInHierarchy) Send(b, msg);
        }

        // ---- messages ----
        static readonly Dictionary<ValueTuple<Type, string, bool>, MethodInfo> methods = new Dictionary<ValueTuple<Type, string, bool>, MethodInfo>();
        internal static MethodInfo Method(Type t, string name, bool oneArg)
        {
            var key = ValueTuple.Create(t, name, oneArg);
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (var k = t; m == null && k != null && k != typeof(MonoBehaviour); k = k.BaseType)
                m = k.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == (oneArg ? 1 : 0) && !x.ContainsGenericParameters);
            return methods[key] = m;
        }

        static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, mb); }
            catch (Exception e) { Debug.LogException(e, mb); }
            return null;
        }

        internal static void Send(MonoBehaviour mb, string name)
        {
            var m = Method(mb.GetType(), name, false);
            if (m == null) return;
            var e = Invoke(mb, m, null) as IEnumerator;
            if (e != null) StartCo(mb, e, null);
        }

        internal static bool Message(MonoBehaviour mb, string name, object value, bool allowArg)
        {
            var m = allowArg ? Method(mb.GetType(), name, true) : null;
            if (m != null) { Invoke(mb, m, new[] { value }); return true; }
            m = Method(mb.GetType(), name, false);
            if (m == null) return false;
            var e = Invoke(mb, m, null) as IEnumerator;
            if (e != null && mb.go.activeInHierarchy) StartCo(mb, e, name);
            return true;
        }

        // ---- lifecycle ----
        internal static void Refresh(GameObject g)
        {
            foreach (var c in g.comps.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb != null && !mb.deferred) UpdateState(mb);
            }
            foreach (var k in g.kids.ToArray()) Refresh(k);
        }

        internal static void UpdateState(MonoBehaviour mb)
        {
            if (mb.destroyed || mb.go == null) return;
            if (mb.go.activeInHierarchy && !mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
                if (mb.destroyed) return;
            }
            bool act = mb.go.activeInHierarchy, on = act && mb.en && mb.awoken;
            if (on != mb.isOn) { mb.isOn = on; Send(mb, on ? "OnEnable" : "OnDisable"); }
            if (!act) StopCo(c => c.owner == mb);
        }

        internal static void EndBatch()
        {
            if (--batch > 0) return;
            var l = pending.ToArray();
            pending.Clear();
            foreach (var c in l) c.deferred = false;
            foreach (var c in l) { var mb = c as MonoBehaviour; if (mb != null) UpdateState(mb); }
        }

        internal static void Reparent(GameObject g, GameObject p, int index)
        {
            for (var x = p; x != null; x = x.parentGo) if (x == g) return;
            if (g.parentGo != null) g.parentGo.kids.Remove(g);
            g.parentGo = p;
            if (p != null) { if (index < 0 || index > p.kids.Count) p.kids.Add(g); else p.kids.Insert(index, g); }
            // Scene and prefab content put under UI is laid out by a RectTransform, as in Unity's UI prefabs.
            if (p != null && g.placeholder && p.tr is RectTransform) g.ToRect();
        }

        // ---- destroy ----
        internal static void QueueDestroy(Object o, float t) { destroys.Add(new KeyValuePair<Object, double>(o, Time.t + t)); }

        static void Disable(MonoBehaviour mb)
        {
            if (mb.isOn) { mb.isOn = false; Send(mb, "OnDisable"); }
            StopCo(c => c.owner == mb);
            invokes.RemoveAll(i => i.mb == mb);
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            var g = o as GameObject;
            var comp = o as Component;
            if (g != null)
            {
                var all = g.Tree(true).ToList();
                var mbs = all.SelectMany(x => x.comps).OfType<MonoBehaviour>().ToList();
                foreach (var mb in mbs) if (!mb.destroyed) Disable(mb);
                foreach (var mb in mbs) if (!mb.destroyed && mb.awoken) Send(mb, "OnDestroy");
                foreach (var x in all)
                {
                    x.destroyed = true;
                    foreach (var c in x.comps) c.destroyed = true;
                }
                StopCo(c => c.owner.destroyed);
                if (g.parentGo != null) g.parentGo.kids.Remove(g);
                objects.RemoveAll(x => x.destroyed);
                behaviours.RemoveAll(x => x.destroyed);
            }
            else if (comp != null && comp.go != null)
            {
                if (comp is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
                var mb = comp as MonoBehaviour;
                if (mb != null) { Disable(mb); if (mb.awoken) Send(mb, "OnDestroy"); behaviours.Remove(mb); }
                comp.go.comps.Remove(comp);
                comp.destroyed = true;
            }
            else o.destroyed = true;
        }

        // ---- coroutines and Invoke ----
        internal static Coroutine StartCo(MonoBehaviour mb, IEnumerator e, string method)
        {
            if (e == null) { Debug.LogError("Coroutine couldn't be started: routine is null"); return null; }
            if (mb.go == null || !mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = mb, root = e, method = method };
            c.stack.Push(e);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                var e = c.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex, c.owner); Finish(c); return; }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                var y = e.Current;
                if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
                var co = y as Coroutine;
                if (co != null) { if (co.done) continue; co.waiters.Add(c); }
                c.wait = y;
                c.frame = Time.frameCount;
                var ws = y as WaitForSeconds;
                if (ws != null) c.until = Time.t + ws.seconds;
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            c.stack.Clear();
            foreach (var w in c.waiters.ToArray()) if (!w.done && w.wait == c) { w.wait = null; Step(w); }
            c.waiters.Clear();
        }

        internal static void StopCo(Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.ToArray()) if (!c.done && which(c)) Finish(c);
            coroutines.RemoveAll(c => c.done);
        }

        static void Resume(int phase)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done) continue;
                var w = c.wait;
                bool go;
                if (phase == 2) go = w is WaitForEndOfFrame;
                else if (phase == 1) go = w is WaitForFixedUpdate;
                else if (w is WaitForEndOfFrame || w is WaitForFixedUpdate || w is Coroutine || c.frame >= Time.frameCount) go = false;
                else if (w is WaitForSeconds) go = Time.t + 1e-6 >= c.until;
                else if (w is AsyncOperation) { try { go = ((AsyncOperation)w).isDone; } catch (Exception e) { Debug.LogException(e); go = true; } }
                else go = true;
                if (go) { c.wait = null; Step(c); }
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || Time.time < i.at - 1e-6f) continue;
                if (i.rate > 0f) i.at += i.rate; else invokes.Remove(i);
                if (i.mb == null) continue;
                if (!Message(i.mb, i.name, null, false))
                    Debug.LogError("Trying to Invoke method: " + i.mb.GetType().Name + "." + i.name + " couldn't be called.");
            }
        }
    }
}
