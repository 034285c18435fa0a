// Stand-in for the engine's player (the host side): scenes and prefabs that the start registers,
// the frame loop paced to the wall clock, the script life cycle, coroutines, Instantiate and
// Destroy, and the user's input as commands read one a line.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Vuforia;

namespace UnityEngine
{
    public static class Host
    {
        internal static bool building, quitting;
        static bool endOfFrame;
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<(Object o, float at)> timed = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static (string name, AsyncOperation op, int frames)? loading;
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static double paced;

        public static void RegisterScene(string name, Action build) => scenes[name] = build;
        public static void RegisterPrefab(GameObject prefab) => prefabs[prefab.name] = prefab;

        /// <summary>Builds a scene with no script awake, then wakes every active object, roots in order, depth first.</summary>
        public static void Build(string scene)
        {
            building = true;
            try { scenes[scene](); }
            finally { building = false; }
            SceneManager.active = scene;
            foreach (var r in roots.ToList()) Refresh(r);
        }

        /// <summary>Runs frames, taking one command a frame from input; ends on quit or at the end of input.</summary>
        public static void Run(TextReader input)
        {
            var queue = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = input.ReadLine()) != null) queue.Add(line);
                queue.Add("quit");
            }) { IsBackground = true }.Start();
            while (!quitting)
            {
                PacedFrame();
                if (queue.TryTake(out var line)) Execute(line);
            }
        }

        static void PacedFrame()
        {
            Frame();
            paced = Math.Max(paced + 1000.0 / 60, clock.ElapsedMilliseconds - 100);
            long rest = (long)paced - clock.ElapsedMilliseconds;
            if (rest > 0) Thread.Sleep((int)rest);
        }

        public static void Execute(string line)
        {
            line = line.Trim();
            if (line == "" || line.StartsWith("#")) return;
            Debug.Print("> " + line);
            int sp = line.IndexOf(' ');
            string cmd = sp < 0 ? line : line.Substring(0, sp), rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
            var words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (cmd)
                {
                    case "click":
                        if (Target(rest) is GameObject g)
                        {
                            var e = new PointerEventData();
                            Bubble<IPointerDownHandler>(g, h => h.OnPointerDown(e));
                            Bubble<IPointerUpHandler>(g, h => h.OnPointerUp(e));
                            Bubble<IPointerClickHandler>(g, h => h.OnPointerClick(e));
                        }
                        break;
                    case "drag":
                        if (words.Length >= 3 && Target(string.Join(" ", words.Take(words.Length - 2))) is GameObject d)
                        {
                            var e = new PointerEventData();
                            Bubble<IPointerDownHandler>(d, h => h.OnPointerDown(e));
                            Send(d, "OnMouseEnter");
                            PacedFrame();
                            Input.mousePosition = new Vector3(F(words[^2]), F(words[^1]));
                            Send(d, "OnMouseDrag");
                            PacedFrame();
                            Bubble<IPointerUpHandler>(d, h => h.OnPointerUp(e));
                            Send(d, "OnMouseUp");
                        }
                        break;
                    case "touch":
                        var points = words.Select(w => w.Split(',')).Select(p => new Vector2(F(p[0]), F(p[1]))).ToList();
                        for (int i = 0; i < points.Count; i++)
                        {
                            if (i < Input.touches.Count)
                            {
                                var t = Input.touches[i];
                                t.deltaPosition = points[i] - t.position;
                                t.phase = TouchPhase.Moved;
                                t.position = points[i];
                                Input.touches[i] = t;
                            }
                            else Input.touches.Add(new Touch { fingerId = i, position = points[i], phase = TouchPhase.Began });
                        }
                        if (Input.touches.Count > points.Count) Input.touches.RemoveRange(points.Count, Input.touches.Count - points.Count);
                        if (points.Count > 0) Input.mousePosition = points[0];
                        break;
                    // Touches disappear at once here; Unity first reports a lifted touch in the
                    // Ended phase for one frame before removing it.
                    case "release": Input.touches.Clear(); break;
                    case "key": Input.keysDown.Add((KeyCode)Enum.Parse(typeof(KeyCode), rest, true)); break;
                    case "found":
                    case "lost":
                        var targets = All<TrackableBehaviour>().Where(t => t.TrackableName == rest).ToList();
                        if (targets.Count == 0) Debug.Print("no image target: " + rest);
                        foreach (var t in targets)
                            t.SetStatus(cmd == "found" ? TrackableBehaviour.Status.TRACKED : TrackableBehaviour.Status.NOT_FOUND);
                        break;
                    case "send":
                        if (words.Length >= 2 && Target(string.Join(" ", words.Take(words.Length - 1))) is GameObject s) Send(s, words[^1]);
                        break;
                    case "wait":
                        for (int i = (int)Math.Round(F(rest) * 60); i > 0 && !quitting; i--) PacedFrame();
                        break;
                    case "tree":
                        if (rest == "") foreach (var r in roots.ToList()) Tree(r.transform, 0);
                        else if (Target(rest) is GameObject tr) Tree(tr.transform, 0);
                        break;
                    case "quit": quitting = true; break;
                    default: Debug.Print("unknown command: " + cmd); break;
                }
            }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e); }
        }

        static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        /// <summary>The active object at a path of names from a root; a number that names no child is a child index.</summary>
        static GameObject Target(string path)
        {
            var parts = path.Split('/');
            var t = roots.Where(r => r.name == parts[0]).OrderBy(r => r.activeInHierarchy ? 0 : 1).FirstOrDefault()?.transform;
            foreach (var part in parts.Skip(1))
            {
                if (t == null) break;
                var named = t.children.Where(c => c.gameObject.name == part && !c.destroyed).ToList();
                t = named.FirstOrDefault(c => c.gameObject.activeInHierarchy) ?? named.FirstOrDefault()
                    ?? (int.TryParse(part, out int i) && i < t.childCount ? t.GetChild(i) : null);
            }
            if (t == null) Debug.Print("no object: " + path);
            else if (!t.gameObject.activeInHierarchy) Debug.Print("not active: " + path);
            else return t.gameObject;
            return null;
        }

        static void Bubble<T>(GameObject go, Action<T> call)
        {
            for (var t = go.transform; t != null; t = t.parent)
            {
                var hs = t.gameObject.components.Where(c => c is T && !c.destroyed && (!(c is Behaviour b) || b.isActiveAndEnabled)).Cast<T>().ToList();
                if (hs.Count == 0) continue;
                foreach (var h in hs) call(h);
                return;
            }
        }

        /// <summary>Calls a method by name on each script of the object, as the engine's messages do.</summary>
        static void Send(GameObject go, string method)
        {
            foreach (var c in go.components.OfType<MonoBehaviour>().ToList()) Call(c, method);
        }

        static void Tree(Transform t, int depth)
        {
            var g = t.gameObject;
            if (!g.activeInHierarchy) return;
            var line = new string(' ', depth * 2) + g.name;
            if (g.layer != 0) line += " layer " + g.layer;
            if (t.localPosition != Vector3.zero) line += " pos " + t.localPosition;
            var r = t.localRotation;
            if (Math.Abs(r.w) < 0.99999f) line += " rot " + r;
            if (t.localScale != Vector3.one) line += " scale " + t.localScale;
            foreach (var c in g.components)
            {
                if (c is Text tx) line += $" \"{tx.text}\"";
                if (c is Graphic gr && gr.color != Color.white) line += " color " + gr.color;
                if (c is Button b && !b.interactable) line += " [not interactable]";
                if (c is Animation a && a.playing != null) line += $" [plays {a.playing}]";
                if (c is Image im && !im.enabled) line += " [image hidden]";
                if (c is Collider cl && !cl.enabled) line += " [collider off]";
                if (c is Renderer rd)
                    foreach (var m in rd.sharedMaterials.Where(m => m != null && m.colors.Count + m.textures.Count > 0))
                        line += " [" + string.Join(", ", m.colors.Select(p => $"{p.Key} {p.Value}").Concat(m.textures.Select(p => $"{p.Key} {p.Value?.name}")).OrderBy(x => x)) + "]";
            }
            Debug.Print(line);
            foreach (var ch in t.children.ToList()) Tree(ch, depth + 1);
        }

        /// <summary>One frame: Start where due, Update, coroutines, end of frame (meshes, destroys, scene switch).</summary>
        public static void Frame()
        {
            Time.frameCount++;
            // Here deltaTime is always timeScale/60 and realtimeSinceStartup grows by exactly 1/60
            // each frame, whatever time really passed; Unity measures both from the real clock.
            Time.deltaTime = Time.timeScale / 60f;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += 1 / 60f;
            var live = All<MonoBehaviour>().ToList();
            // Only Start and Update are called each frame; unlike Unity, nothing here ever calls
            // FixedUpdate or LateUpdate.
            foreach (var b in live) if (!b.started && Live(b)) { b.started = true; Call(b, "Start"); }
            foreach (var b in live) if (b.started && Live(b)) Call(b, "Update");
            RunCoroutines();
            endOfFrame = true;
            RunCoroutines();
            endOfFrame = false;
            foreach (var gr in All<Graphic>().Where(x => x.dirty && x.enabled).ToList())
                try { gr.Rebuild(); } catch (Exception e) { Debug.LogException(e); }
            foreach (var d in timed.Where(d => d.at <= Time.time).ToList()) { timed.Remove(d); Destroy(d.o); }
            foreach (var o in toDestroy.ToList()) DestroyNow(o);
            toDestroy.Clear();
            if (loading is var (name, op, frames))
            {
                // The load always takes a fixed four frames, whatever the scene: progress goes
                // 0.3, 0.6, 0.9, then min(0.9, 1.2) = 0.9, and on that fourth frame the scene is
                // built and progress is set to 1. Unity's progress follows the real load work
                // instead.
                op.progress = Math.Min(0.9f, (frames + 1) * 0.3f);
                loading = (name, op, frames + 1);
                if (frames >= 3)
                {
                    loading = null;
                    foreach (var r in roots.Where(r => !kept.Contains(r)).ToList()) DestroyNow(r);
                    Build(name);
                    op.progress = 1;
                    op.isDone = true;
                }
            }
            Input.keysDown.Clear();
            for (int i = 0; i < Input.touches.Count; i++)
                Input.touches[i] = new Touch { fingerId = i, position = Input.touches[i].position, phase = TouchPhase.Stationary };
        }

        static bool Live(MonoBehaviour b) => b.awoken && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        internal static IEnumerable<T> All<T>() =>
            roots.ToList().SelectMany(r => r.transform.Walk(false)).SelectMany(t => t.gameObject.components.ToList())
                .Where(c => !c.destroyed).OfType<T>();

        internal static AsyncOperation LoadScene(string name)
        {
            var op = new AsyncOperation();
            loading = (name, op, 0);
            return op;
        }

        internal static void AddRoot(GameObject g) { if (!roots.Contains(g)) roots.Add(g); }
        internal static void RemoveRoot(GameObject g) => roots.Remove(g);
        internal static void Keep(Object o)
        {
            var g = o as GameObject ?? (o as Component)?.gameObject;
            if (g != null) kept.Add(g.transform.root.gameObject);
        }

        // ---- life cycle ----

        static void Call(object target, string method)
        {
            var key = (target.GetType(), method);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = target.GetType(); t != null && m == null; t = t.BaseType)
                    m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = m;
            }
            if (m == null) return;
            try { m.Invoke(target, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void Refresh(GameObject go)
        {
            if (building) return;
            foreach (var t in go.transform.Walk(true).ToList())
                foreach (var b in t.gameObject.components.OfType<MonoBehaviour>().ToList()) Sync(b);
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour b) Sync(b);
        }

        /// <summary>Awake once, OnEnable and OnDisable as the script becomes active and enabled or stops being so.</summary>
        internal static void Sync(Behaviour behaviour)
        {
            if (building || !(behaviour is MonoBehaviour b)) return;
            bool active = !b.destroyed && b.gameObject.activeInHierarchy;
            if (active && !b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
                active = !b.destroyed && b.gameObject.activeInHierarchy;
            }
            if (active && b.enabled && !b.onEnabled) { b.onEnabled = true; Call(b, "OnEnable"); }
            else if ((!active || !b.enabled) && b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
            if (!active) foreach (var c in coroutines.Where(c => c.owner == (object)b)) c.done = true;
        }

        internal static void Destroy(Object o) { if (o != null && !toDestroy.Contains(o)) toDestroy.Add(o); }
        /// <summary>Destroys the object once t seconds of game time have passed.</summary>
        internal static void Destroy(Object o, float t) => timed.Add((o, Time.time + t));

        static void DestroyNow(Object o)
        {
            if (o is GameObject g)
            {
                var all = g.transform.Walk(true).ToList();
                g.transform.Detach();
                kept.Remove(g);
                foreach (var t in all)
                {
                    t.gameObject.destroyed = true;
                    // Destruction here runs OnDisable through Sync but never calls OnDestroy,
                    // which Unity calls on destroyed scripts that have been awoken.
                    foreach (var c in t.gameObject.components) { c.destroyed = true; if (c is MonoBehaviour b) Sync(b); }
                }
            }
            else if (o is Component c && !c.destroyed)
            {
                c.destroyed = true;
                if (c is MonoBehaviour b) Sync(b);
                c.gameObject.components.Remove(c);
            }
            else if (o != null) o.destroyed = true;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
            }
            catch (Exception e) { Debug.LogException(e); c.done = true; return; }
            var w = c.routine.Current;
            if (w is IEnumerator e2 && !(w is CustomYieldInstruction)) w = StartCoroutine(c.owner, e2);
            c.wait = w is WaitForSeconds s ? (object)(Time.time + s.seconds) : w;
            c.readyFrame = Time.frameCount + (w is WaitForEndOfFrame && !endOfFrame ? 0 : 1);
        }

        static void RunCoroutines()
        {
            foreach (var c in coroutines.ToList())
            {
                if (!c.done && (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)) c.done = true;
                if (c.done) { coroutines.Remove(c); continue; }
                if (Time.frameCount < c.readyFrame || (c.wait is WaitForEndOfFrame) != endOfFrame) continue;
                bool ready = c.wait switch
                {
                    float until => Time.time >= until,
                    CustomYieldInstruction y => !y.keepWaiting,
                    Coroutine child => child.done,
                    AsyncOperation op => op.isDone,
                    _ => true,
                };
                if (ready) Step(c);
            }
        }

        // ---- Instantiate ----

        internal static Object Instantiate(Object original, Transform parent)
        {
            var src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var copy = Clone(src, map);
            copy.name = src.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
            copy.transform.AttachCopy(parent);
            if (parent == null) AddRoot(copy);
            Refresh(copy);
            return (Object)map[original];
        }

        static GameObject Clone(GameObject s, Dictionary<object, object> map)
        {
            var g = new GameObject(s.name, s.transform is RectTransform, false) { layer = s.layer, m_Active = s.m_Active };
            g.transform.localPosition = s.transform.localPosition;
            g.transform.localRotation = s.transform.localRotation;
            g.transform.localScale = s.transform.localScale;
            if (s.transform is RectTransform rs) ((RectTransform)g.transform).sizeDelta = rs.sizeDelta;
            map[s] = g;
            map[s.transform] = g.transform;
            foreach (var c in s.components.Where(c => !(c is Transform)))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = g;
                g.components.Add(n);
                map[c] = n;
            }
            foreach (var child in s.transform.children) Clone(child.gameObject, map).transform.AttachCopy(g.transform);
            return g;
        }

        /// <summary>Copies the public and [SerializeField] fields that the engine serializes.</summary>
        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || !Serialized(f.FieldType)) continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField))) f.SetValue(dst, Map(f.GetValue(src), map));
                }
        }

        static bool Serialized(Type t) =>
            t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
            || (t.IsArray && Serialized(t.GetElementType()))
            || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serialized(t.GetGenericArguments()[0]))
            || (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t)
                && !(t.Namespace ?? "").StartsWith("System"));

        static object Map(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var c) ? c : o;
                case string _: return v;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Map(a.GetValue(i), map), i);
                    return arr;
                case IList l:
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) list.Add(Map(x, map));
                    return list;
            }
            if (v.GetType().IsValueType) return v;
            var copy = Activator.CreateInstance(v.GetType(), true);
            CopyFields(v, copy, map);
            return copy;
        }
    }
}
