// The start: does Unity's and the phone app's part (scene table, activity, frames, typed input), see README.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Holds the host's process-wide state and drives a run: Setup prepares folders, assets, the
    /// activity handler, the scenes and the backend. Start loads the first scene and runs its
    /// opening frames. Commands then feeds each typed line to Command, which turns it into frames
    /// and simulated input.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Stays "{}" until Setup replaces it with the launch file's text; it is the activity's
        /// answer to GetInterfaceData.
        /// </summary>
        public static string LaunchData = "{}";
        /// <summary>
        /// The activity's answer to Getlanguage; --language replaces it.
        /// </summary>
        public static string Language = "1";
        /// <summary>
        /// Every activity call is appended in call order, answered or not, as "Class.Method(arg,
        /// arg)"; nothing here clears it.
        /// </summary>
        public static readonly List<string> ActivityCalls = new List<string>();
        /// <summary>
        /// Set by StartBackend; once it is non-null, later Setup calls start no second backend.
        /// </summary>
        public static Server.Backend Backend;
        /// <summary>
        /// Set by --no-server: StartBackend still sets the proxy variable but starts nothing.
        /// </summary>
        static bool noServer;

        public static int Main(string[] args)
        {
            // Without --run, the run folder is "run" relative to the current directory.
            string scene = null, launch = null, run = "run";
            for (int i = 0; i < args.Length; i++)
            {
                // A value-taking option reads the next argument through ++i, so it throws if it is
                // last. Any other argument is taken as the launch file, and the last one wins.
                if (args[i] == "--scene") scene = args[++i];
                else if (args[i] == "--run") run = args[++i];
                else if (args[i] == "--language") Language = args[++i];
                else if (args[i] == "--no-server") noServer = true;
                else launch = args[i];
            }
            // The phone app always hands launch data.
            if (launch == null) { Console.WriteLine("Host.exe needs a launch data file: Host.exe LAUNCH.json [--scene NAME] [--run DIR], see host/launch/"); return 1; }
            // Setup has to come first: it installs the activity handler and registers the scenes
            // that Start then loads.
            Setup(File.ReadAllText(launch), run);
            Start(scene);
            Commands(Console.In);
            return 0;
        }

        /// <summary>
        /// Its order matters: files are copied into streaming assets and the handler is installed
        /// before any scene loads, so a scene's first frame already finds them.
        /// </summary>
        public static void Setup(string launchData, string runFolder)
        {
            LaunchData = launchData;
            // Frames and Commands stop once Quit is true, so a quit from an earlier run in this
            // process would otherwise end the new run at once.
            Runtime.Quit = false;
            Runtime.RunFolder = Path.GetFullPath(runFolder);
            Directory.CreateDirectory(Runtime.RunFolder);
            StreamingAssets();
            Runtime.ResourcesFolder = FindUp("src/Resources");
            // Portrait phone size; scene code reads Screen.width and Screen.height, as in the
            // BoxTest canvas scaling.
            Screen.SetResolution(1080, 1920, true);
            Android.Handler = Activity;
            Scenes.Register();
            StartBackend();
        }

        // What the app package ships in its streaming assets (src/StreamingAssets: the model cache database), packed as a player build packs them.
        static void StreamingAssets()
        {
            // Only files directly in the folder are copied, not subfolders, and each overwrites a
            // file of the same name.
            foreach (string file in Directory.GetFiles(FindUp("src/StreamingAssets")))
                File.Copy(file, Path.Combine(Application.streamingAssetsPath, Path.GetFileName(file)), true);
        }

        // The backend stand-in, on the port of the module's own server address; URLs with a fixed host reach it as a proxy.
        static void StartBackend()
        {
            // Only the first server address is used. A URL with no explicit port gives the
            // scheme's default, 80 for http.
            int port = new Uri(Paca.Global.GlobalData.GetOne().getServerAddress()[0]).Port;
            // The proxy is set even with --no-server or an existing backend, so requests reach
            // whatever listens on that port.
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
            if (Backend != null || noServer) return;
            // A SocketException here means the port is taken: the run goes on with Backend null,
            // against the server already listening there.
            try { Backend = Server.Program.Start(port, Server.Program.DefaultDataDir()); }
            catch (System.Net.Sockets.SocketException) { Console.WriteLine("backend stand-in: port " + port + " in use, using the one running there"); }
        }

        public static void Start(string scene)
        {
            // Without a name, the first registered scene (index 0) loads through Runtime rather
            // than SceneManager.
            if (scene == null) Runtime.LoadFirst(0);
            else UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
            // A scene named after an earlier run in this process loads at the end of the first frame; its Start runs in the second.
            Frames(scene == null ? 1 : 2);
        }

        public static string FindUp(string relative)
        {
            // Walks from the executable's folder up to the filesystem root and returns the first
            // ancestor holding the relative path, as a folder or a file. From bin/Debug inside a
            // checkout, "src/Resources" resolves at the checkout root.
            for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
                if (Directory.Exists(Path.Combine(dir.FullName, relative)) || File.Exists(Path.Combine(dir.FullName, relative))) return Path.Combine(dir.FullName, relative);
            // If no ancestor has it, the path is resolved against the current directory, whether
            // or not it exists there.
            return Path.GetFullPath(relative);
        }

        // The phone app's activity ("currentActivity"): answers the launch data and records every other call.
        static object Activity(string cls, string method, object[] args)
        {
            // Null args print as "()". Each argument goes through Convert.ToString, so a null
            // argument prints as an empty string.
            string call = cls + "." + method + "(" + string.Join(", ", (args ?? new object[0]).Select(a => Convert.ToString(a))) + ")";
            ActivityCalls.Add(call);
            Console.WriteLine("[activity] " + call);
            // Only the method name is matched, case-sensitively; the class name is only recorded.
            switch (method)
            {
                case "GetInterfaceData": return LaunchData;
                // The phone app closes the module's activity: the run ends there, as on quit.
                case "Finish": Runtime.Quit = true; return null;
                case "Getlanguage": return Language;
                case "GetEXIFInfo": return Exif(Convert.ToString(args[0]));
                default: return null;
            }
        }

        // The phone reads the photo's EXIF orientation (tag 0x0112, either byte order): 6, 3 and 8 turn it 90, 180 and 270 degrees.
        static string Exif(string path)
        {
            // A missing file gives an empty array, so the loop never runs and the angle is "0".
            byte[] b = File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
            // Only the first 4096 bytes are scanned, and i + 10 < length keeps b[i + 9] in bounds.
            for (int i = 0; i + 10 < Math.Min(b.Length, 4096); i++)
            {
                // An IFD entry is tag (2 bytes), type (2), count (4), value. The orientation tag
                // has type 3 (a 16-bit short), so in big-endian the bytes read 01 12 00 03 and in
                // little-endian 12 01 03 00.
                bool be = b[i] == 1 && b[i + 1] == 0x12 && b[i + 3] == 3, le = b[i] == 0x12 && b[i + 1] == 1 && b[i + 2] == 3;
                if (!be && !le) continue;
                // The value starts 8 bytes into the entry; its low byte is b[i + 9] in big-endian
                // and b[i + 8] in little-endian. The first match decides, and any value other than
                // 6, 3 or 8 gives "0".
                int o = be ? b[i + 9] : b[i + 8];
                return o == 6 ? "90" : o == 3 ? "180" : o == 8 ? "270" : "0";
            }
            return "0";
        }

        public static void Frames(int n)
        {
            // Stops early once a frame sets Quit, for example after the activity's Finish.
            for (int i = 0; i < n && !Runtime.Quit; i++) Runtime.Frame();
            // Flushed after each batch so a reader on a pipe sees a command's output before the
            // next command.
            Console.Out.Flush();
        }

        public static void Commands(TextReader input)
        {
            string line;
            // Ends on quit, at the end of input, or when Command returns false. Blank lines and
            // lines starting with # are skipped.
            while (!Runtime.Quit && (line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (!Command(line)) break;
            }
        }

        // One typed command; false on quit.
        public static bool Command(string line)
        {
            string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // Parsed with the invariant culture, so "0.5" reads the same whatever the machine's
            // locale.
            Func<int, float> f = i => float.Parse(w[i], CultureInfo.InvariantCulture);
            switch (w[0])
            {
                case "quit": return false;
                case "frames": Frames(int.Parse(w[1])); return true;
                // Seconds are turned into whole frames: with a frame time of 0.02 s, "wait 1.5"
                // runs 75 frames.
                case "wait": Frames((int)Math.Round(f(1) / Runtime.FrameTime)); return true;
                // An unknown name makes Find return null, which prints the whole active tree.
                // Inactive objects are found here, so a named inactive one prints as "(inactive)".
                case "tree": Console.WriteLine(Tree(w.Length > 1 ? Find(w[1], false) : null)); return true;
                // The key is held for one frame and released for the next, so scripts see both the
                // press and the release. The name is matched case-insensitively: "escape" gives
                // KeyCode.Escape.
                case "key": Runtime.Keys.Add((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); Frames(1); Runtime.Keys.Clear(); Frames(1); return true;
                // A finger that does not move, over two steps. Began at s 0, Moved at 1 and 2,
                // Ended at 3, then one frame with no touch: five frames.
                case "tap": Touch(new[] { new[] { new Vector2(f(1), f(2)), new Vector2(f(1), f(2)) } }, 2); return true;
                case "swipe":
                    int fingers = w.Length > 5 ? int.Parse(w[5]) : 1;
                    var paths = new Vector2[fingers][];
                    // "swipe X1 Y1 X2 Y2 [N]": the N fingers move along parallel paths, 60 units
                    // apart in x.
                    for (int i = 0; i < fingers; i++) paths[i] = new[] { new Vector2(f(1) + 60 * i, f(2)), new Vector2(f(3) + 60 * i, f(4)) };
                    Touch(paths); return true;
                case "pinch":
                    // "pinch X Y D": fingers start 200 apart and end max(10, 200 + D) apart. D =
                    // 100 ends them at X ± 150; D = -300 ends them at X ± 5.
                    float d = 200, e = Math.Max(10, d + f(3));
                    Touch(new[] { new[] { new Vector2(f(1) - d / 2, f(2)), new Vector2(f(1) - e / 2, f(2)) },
                                  new[] { new Vector2(f(1) + d / 2, f(2)), new Vector2(f(1) + e / 2, f(2)) } }); return true;
                case "twist":
                    // "twist X Y A": the fingers start at X ± 100 and end at (±100, 0) turned A
                    // degrees about z. A = 90 gives a ≈ (0, 100), ending the fingers at (X, Y -
                    // 100) and (X, Y + 100).
                    var a = Quaternion.Euler(0, 0, f(3)) * new Vector3(100, 0, 0);
                    Touch(new[] { new[] { new Vector2(f(1) - 100, f(2)), new Vector2(f(1) - a.x, f(2) - a.y) },
                                  new[] { new Vector2(f(1) + 100, f(2)), new Vector2(f(1) + a.x, f(2) + a.y) } }); return true;
            }
            // Every other command names an object. An unrecognised verb still looks its name up
            // first, so it reports "no object" when the name is not found and "unknown command"
            // otherwise.
            GameObject go = Find(w[1], true);
            if (go == null) { Console.WriteLine("no object " + w[1]); return true; }
            // The empty entries were dropped by the split, so "type Field hello   world" types
            // "hello world".
            string rest = string.Join(" ", w.Skip(2));
            switch (w[0])
            {
                case "click": Click(go); break;
                case "type":
                    // Typed on the phone's keyboard, closed with Done: the field ends its edit on the next frame.
                    var input = go.GetComponent<InputField>();
                    input.ActivateInputField();
                    input.text = rest;
                    input.touchScreenKeyboard.status = TouchScreenKeyboard.Status.Done; break;
                // Any word other than "on", or none, turns the toggle off.
                case "toggle": go.GetComponent<Toggle>().isOn = rest == "on"; break;
                case "slide": go.GetComponent<Slider>().value = f(2); break;
                case "choose": go.GetComponent<Dropdown>().value = int.Parse(w[2]); break;
                case "drag": Drag(go, new Vector2(f(2), f(3))); break;
                default: Console.WriteLine("unknown command " + w[0]); break;
            }
            // One frame after each object command, so its handlers' effects show before the next
            // line is read.
            Frames(1);
            return true;
        }

        /// <summary>
        /// Builds pointer data at the object's transform x and y, with the object as press, drag
        /// and enter target and as the current and press raycast hit, so handlers reading any of
        /// these see it.
        /// </summary>
        static PointerEventData Pointer(GameObject go)
        {
            var data = new PointerEventData(EventSystem.current);
            Vector3 p = go.transform.position;
            data.position = data.pressPosition = new Vector2(p.x, p.y);
            data.pointerPress = data.pointerDrag = data.pointerEnter = go;
            var hit = new RaycastResult(); hit.gameObject = go; hit.screenPosition = data.position;
            data.pointerCurrentRaycast = data.pointerPressRaycast = hit;
            return data;
        }

        static void Click(GameObject go)
        {
            // Set only while the events run and cleared at the end.
            EventSystem.standInPointerOver = go;
            var data = Pointer(go);
            // ExecuteHierarchy runs each event on the object or its nearest ancestor that handles
            // it, so a click on a button's Text child reaches the button.
            ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerUpHandler);
            ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerClickHandler);
            EventSystem.standInPointerOver = null;
        }

        static void Drag(GameObject go, Vector2 delta)
        {
            // "drag NAME DX DY" moves in five equal steps of one frame each: a 100 by 0 drag moves
            // 20 units a frame.
            const int steps = 5;
            EventSystem.standInPointerOver = go;
            var data = Pointer(go);
            // A control that does not take the drag events itself (a press-and-hold handle, a slider's handle) reads the finger from Input.
            bool finger = !ExecuteEvents.CanHandleEvent<IDragHandler>(go);
            ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.beginDragHandler);
            data.dragging = true;
            for (int i = 0; i < steps; i++)
            {
                data.delta = delta / steps;
                // The position moves before the first step's events, so the finger's Began is at
                // the start plus one fifth of the delta.
                data.position += data.delta;
                ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.dragHandler);
                // The finger runs Began with zero delta, then Moved, then Ended on the fifth step.
                if (finger) Finger(data.position, i == 0 ? Vector2.zero : data.delta, i == 0 ? TouchPhase.Began : i == steps - 1 ? TouchPhase.Ended : TouchPhase.Moved);
                Frames(1);
            }
            // Clears the finger after its Ended frame so no touch stays down.
            if (finger) { Runtime.Touches.Clear(); Runtime.MouseButtons[0] = false; }
            ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.endDragHandler);
            ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerUpHandler);
            EventSystem.standInPointerOver = null;
        }

        static void Finger(Vector2 pos, Vector2 delta, TouchPhase phase)
        {
            // Replaces all touches with this one finger and makes the mouse follow it; the button
            // stays down until the Ended phase.
            Runtime.Touches.Clear();
            Runtime.Touches.Add(new UnityEngine.Touch { position = pos, deltaPosition = delta, phase = phase, tapCount = 1, deltaTime = Runtime.FrameTime });
            Runtime.MousePosition = pos;
            Runtime.MouseButtons[0] = phase != TouchPhase.Ended;
        }

        // Fingers move from their first to their last point over a few frames: began, moved..., ended; they lift one a frame.
        static void Touch(Vector2[][] paths, int steps = 8)
        {
            // Runs steps + 1 frames of movement plus one Ended frame per extra finger. With two
            // fingers and 8 steps: s = 0 Began, 1 to 8 Moved, 9 finger 0 Ended while finger 1 is
            // Stationary, 10 finger 1 Ended.
            for (int s = 0; s <= steps + paths.Length; s++)
            {
                Runtime.Touches.Clear();
                for (int i = 0; i < paths.Length; i++)
                {
                    // A finger that has already ended is left out.
                    if (s > steps + 1 + i) continue;
                    // t stops at 1 after the last step, and t0 is the previous frame's fraction,
                    // which gives the delta.
                    float t = Math.Min(s, steps) / (float)steps, t0 = Math.Max(0, s - 1) / (float)steps;
                    Vector2 pos = Vector2.Lerp(paths[i][0], paths[i][1], t);
                    var touch = new UnityEngine.Touch();
                    touch.fingerId = i;
                    touch.position = pos;
                    // The delta is zero on Began and on the frames after the path ends.
                    touch.deltaPosition = s == 0 || s > steps ? Vector2.zero : pos - Vector2.Lerp(paths[i][0], paths[i][1], t0);
                    touch.phase = s == 0 ? TouchPhase.Began : s == steps + 1 + i ? TouchPhase.Ended : s > steps ? TouchPhase.Stationary : TouchPhase.Moved;
                    touch.tapCount = 1;
                    touch.deltaTime = Runtime.FrameTime;
                    Runtime.Touches.Add(touch);
                }
                // At least one touch is always present here, because the last finger ends on the
                // last frame. That is also why the mouse follows finger 1 once finger 0 has
                // lifted.
                Runtime.MousePosition = Runtime.Touches[0].position;
                // The mouse button stays down until the last frame.
                Runtime.MouseButtons[0] = s < steps + paths.Length;
                Frames(1);
            }
            Runtime.Touches.Clear();
            Runtime.MouseButtons[0] = false;
            Frames(1);
        }

        static IEnumerable<GameObject> All()
        {
            // A depth-first walk in scene order, inactive objects included. Children are pushed in
            // reverse so they pop first to last.
            var stack = new Stack<Transform>(Runtime.Roots().Select(g => g.transform).Reverse());
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                yield return t.gameObject;
                for (int i = t.childCount - 1; i >= 0; i--) stack.Push(t.GetChild(i));
            }
        }

        // NAME or a path A/B/C (its end); active objects first; NAME#N is the Nth active one where names repeat.
        public static GameObject Find(string name, bool activeFirst)
        {
            int h = name.LastIndexOf('#'), n = 0;
            // "Item#2" gives name "Item" and n 2. A non-numeric suffix, or a # at position 0,
            // keeps the whole text as the name, with n 0.
            if (h > 0 && int.TryParse(name.Substring(h + 1), out n)) name = name.Substring(0, h);
            string[] parts = name.Split('/');
            // The parts must match the object and its nearest parents, not a whole path from the
            // root: "Panel/OK" finds any OK whose parent is named Panel.
            var found = All().Where(g => g.name == parts[parts.Length - 1] && Matches(g.transform, parts)).ToList();
            // Else an entry by the label it shows (a list's copies share one name): the object whose Text reads NAME.
            if (found.Count == 0 && parts.Length == 1) found = All().Where(g => g.GetComponents<Text>().Any(t => t.text == name)).ToList();
            // N counts active matches only; an N past their count gives null.
            if (n > 0) return found.Where(g => g.activeInHierarchy).ElementAtOrDefault(n - 1);
            // With activeFirst, the first active match wins, else the first match at all. Without
            // it, the first match in walk order.
            return found.FirstOrDefault(g => g.activeInHierarchy || !activeFirst) ?? found.FirstOrDefault();
        }

        static bool Matches(Transform t, string[] parts)
        {
            // Compares from the last part upward; running out of parents before the parts end
            // fails.
            for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
                if (t == null || t.name != parts[i]) return false;
            return true;
        }

        public static string Tree(GameObject from)
        {
            var sb = new StringBuilder();
            // A named inactive object gets only this line; its children are not listed.
            if (from != null && !from.activeInHierarchy) return from.name + " (inactive)";
            // Roots and, further down, children are listed only when active themselves.
            foreach (GameObject root in from != null ? new[] { from } : Runtime.Roots().Where(g => g.activeSelf).ToArray())
                Tree(root.transform, 0, sb);
            // TrimEnd drops the final line break.
            return sb.ToString().TrimEnd();
        }

        // GetComponents, as GetComponent would add the component to scene content.
        static T Comp<T>(Component c) where T : Component { return c.GetComponents<T>().FirstOrDefault(); }

        /// <summary>
        /// One line per object: two spaces of indent per level, its name and world position, then
        /// only the attributes present, e.g. `  Button_GoOn (540, 300, 0) text="OK"`. Children
        /// follow, one level deeper.
        /// </summary>
        static void Tree(Transform t, int depth, StringBuilder sb)
        {
            Vector3 p = t.position;
            sb.Append(new string(' ', depth * 2)).Append(t.name).Append(string.Format(CultureInfo.InvariantCulture, " ({0:0.###}, {1:0.###}, {2:0.###})", p.x, p.y, p.z));
            var text = Comp<Text>(t); if (text != null && !string.IsNullOrEmpty(text.text)) sb.Append(" text=\"").Append(text.text).Append('"');
            var toggle = Comp<Toggle>(t); if (toggle != null) sb.Append(" toggle=").Append(toggle.isOn ? "on" : "off");
            var slider = Comp<Slider>(t); if (slider != null) sb.Append(" slider=").Append(slider.value.ToString(CultureInfo.InvariantCulture));
            var input = Comp<InputField>(t); if (input != null) sb.Append(" input=\"").Append(input.text).Append('"');
            Vector3 r = t.eulerAngles, k = t.lossyScale;
            // Rotation is tested against identity and printed as Euler angles with one decimal.
            if (t.rotation != Quaternion.identity) sb.Append(string.Format(CultureInfo.InvariantCulture, " rot=({0:0.#}, {1:0.#}, {2:0.#})", r.x, r.y, r.z));
            if (k != Vector3.one) sb.Append(string.Format(CultureInfo.InvariantCulture, " scale=({0:0.###}, {1:0.###}, {2:0.###})", k.x, k.y, k.z));
            var cam = Comp<Camera>(t); if (cam != null) sb.Append(string.Format(CultureInfo.InvariantCulture, " fov={0:0.#} near={1:0.###} far={2:0.#}", cam.fieldOfView, cam.nearClipPlane, cam.farClipPlane));
            var image = Comp<Image>(t); if (image != null && image.sprite != null && image.sprite.texture != null) sb.Append(" image=\"").Append(image.sprite.texture.name).Append('"');
            var raw = Comp<RawImage>(t); if (raw != null && raw.texture != null) sb.Append(string.Format(" texture={0}x{1} size={2}x{3}", raw.texture.width, raw.texture.height, raw.rectTransform.rect.width, raw.rectTransform.rect.height));
            var mesh = Comp<MeshFilter>(t);
            if (mesh != null && mesh.sharedMesh != null)
            {
                // Bounds are the mesh's own, in local coordinates, not scaled or moved by the
                // transform.
                Bounds b = mesh.sharedMesh.bounds;
                sb.Append(string.Format(CultureInfo.InvariantCulture, " mesh={0} bounds=({1:0.###}, {2:0.###}, {3:0.###})..({4:0.###}, {5:0.###}, {6:0.###})", mesh.sharedMesh.vertexCount, b.min.x, b.min.y, b.min.z, b.max.x, b.max.y, b.max.z));
            }
            var mr = Comp<MeshRenderer>(t); if (mr != null && !mr.enabled) sb.Append(" hidden");
            // A material texture is only printed for objects that also have a MeshFilter.
            if (mr != null && mesh != null && mr.sharedMaterial != null && mr.sharedMaterial.mainTexture != null) sb.Append(" texture=\"").Append(mr.sharedMaterial.mainTexture.name).Append('"');
            // Printed only when the colour differs from white, and without alpha.
            if (mr != null && mr.sharedMaterial != null && mr.sharedMaterial.color != Color.white) sb.Append(string.Format(CultureInfo.InvariantCulture, " color=({0:0.###}, {1:0.###}, {2:0.###})", mr.sharedMaterial.color.r, mr.sharedMaterial.color.g, mr.sharedMaterial.color.b));
            sb.AppendLine();
            for (int i = 0; i < t.childCount; i++)
                if (t.GetChild(i).gameObject.activeSelf) Tree(t.GetChild(i), depth + 1, sb);
        }
    }
}
