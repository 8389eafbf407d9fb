// Stand-in for the Unity engine's player loop: the registry of live GameObjects, the lifecycle calls, the frame
// loop (Start, Update, coroutines, tweens through Engine.Frame, LateUpdate, end of frame, Destroy),
// Instantiate as a deep clone, scene loading with the filling of unset reference slots, and SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    /// <summary>Lets a serialized field value (such as a UnityEvent) copy itself into an Instantiate clone.</summary>
    public interface IRemappable { object CloneWith(Func<object, object> remap); }

    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float due)> toDestroy = new List<(Object, float)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static int suspended;
        static string pendingScene;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        /// <summary>Raised once a frame after Update and the coroutines, before LateUpdate (tweens, animation players).</summary>
        public static event Action Frame;
        /// <summary>Seconds of game time one frame lasts.</summary>
        public static float FrameTime = 1f / 30f;
        /// <summary>When true, frames are paced to the wall clock (the console); tests run them as fast as they can.</summary>
        public static bool RealTime;
        /// <summary>Where log lines go (Debug.Log, exceptions thrown by scripts).</summary>
        public static System.IO.TextWriter Log = Console.Error;
        public static bool QuitRequested { get; internal set; }
        public static string CurrentScene { get; private set; }
        internal static Assembly EngineAssembly => typeof(Engine).Assembly;

        public static void RegisterScene(string name, Action build) => scenes[name] = build;
        public static bool HasScene(string name) => scenes.ContainsKey(name);

        /// <summary>Destroys every object and forgets all running state (tests start each case from here).</summary>
        public static void Reset()
        {
            foreach (var g in objects.Where(g => g.tr.parent == null).ToList()) DestroyNow(g);
            objects.Clear(); coroutines.Clear(); toDestroy.Clear(); keysDown.Clear(); Input.HoldTouch(false);
            Frame = null; StandIns.NextFrame.Clear(); pendingScene = null; QuitRequested = false; CurrentScene = null;
            Time.ResetClock();
        }

        // ----- registry -----
        internal static void Register(GameObject g) => objects.Add(g);
        public static IEnumerable<GameObject> AllObjects() => objects.Where(g => !g.destroyed).ToList();
        internal static IEnumerable<MonoBehaviour> Behaviours() => objects.Where(g => !g.destroyed).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(m => !m.destroyed).ToList();

        /// <summary>Turns an object built by the example into an asset (a prefab): out of the scene, no lifecycle; Instantiate clones it.</summary>
        public static GameObject MakePrefab(GameObject g)
        {
            g.tr.par?.children.Remove(g.tr);
            g.tr.par = null;
            foreach (var t in g.GetComponentsInChildren<Transform>(true)) { t.go.isPrefab = true; objects.Remove(t.go); }
            return g;
        }

        public static IEnumerable<Object> FindObjects(Type t, bool includeInactive)
        {
            foreach (var g in objects.ToList())
            {
                if (g.destroyed || (!includeInactive && !g.activeInHierarchy)) continue;
                if (t.IsInstanceOfType(g)) yield return g;
                foreach (var c in g.components.ToList()) if (!c.destroyed && t.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static GameObject FindByPath(string path)
        {
            var parts = path.Trim('/').Split('/');
            foreach (var g in objects.ToList())
            {
                if (g.destroyed || !g.activeInHierarchy || g.name != parts[parts.Length - 1]) continue;
                var t = g.tr; int i = parts.Length - 1;
                while (i > 0 && t.parent != null && t.parent.go.name == parts[i - 1]) { t = t.parent; i--; }
                if (i == 0 && (!path.StartsWith("/") || t.parent == null)) return g;
            }
            return null;
        }

        // ----- lifecycle -----
        internal static MethodInfo FindMethod(Type t, string name, int args)
        {
            if (methods.TryGetValue((t, name, args), out var m)) return m;
            for (var k = t; k != null && m == null; k = k.BaseType)
                m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args && !x.IsGenericMethod);
            return methods[(t, name, args)] = m;
        }

        internal static void Call(MonoBehaviour mb, string name)
        {
            var m = FindMethod(mb.GetType(), name, 0);
            if (m == null) return;
            object r = Invoke(mb, m, null);
            if (r is IEnumerator it) StartCoroutine(mb, it);
        }

        static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            catch (Exception e) { LogException(e); }
            return null;
        }

        public static void LogException(Exception e) => Log.WriteLine("Exception: " + e);

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && suspended == 0 && !c.go.isPrefab && c.go.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.en && !mb.destroyed && mb.go.activeInHierarchy) Call(mb, "OnEnable");
        }

        internal static void HierarchyActiveChanged(GameObject g, bool nowActive, bool root = true)
        {
            if (suspended > 0) return;
            if (!root && !g.active) return;
            foreach (var c in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (c.destroyed) continue;
                if (nowActive) { if (g.activeInHierarchy) Wake(c); }
                else
                {
                    if (c.awoken && c.en) Call(c, "OnDisable");
                    coroutines.RemoveAll(r => r.Owner == c);
                }
            }
            foreach (var t in g.tr.children.ToList()) HierarchyActiveChanged(t.go, nowActive, false);
        }

        // ----- frame loop -----
        /// <summary>Runs one frame of FrameTime seconds.</summary>
        public static void Step() => Step(FrameTime);

        public static void Step(float dt)
        {
            Time.Advance(dt);
            foreach (var mb in Behaviours())
                if (!mb.started && mb.awoken && !mb.destroyed && mb.isActiveAndEnabled) { mb.started = true; Call(mb, "Start"); }
            foreach (var mb in Behaviours())
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Call(mb, "Update");
            RunCoroutines(false);
            try { Frame?.Invoke(); } catch (Exception e) { LogException(e); }
            foreach (var mb in Behaviours())
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Call(mb, "LateUpdate");
            RunCoroutines(true);
            foreach (var d in toDestroy.Where(d => d.due <= Time.time).ToList()) { toDestroy.Remove(d); DestroyNow(d.obj); }
            keysDown.Clear();
            if (pendingScene != null) { var s = pendingScene; pendingScene = null; LoadSceneNow(s); }
        }

        /// <summary>Runs frames for the given seconds of game time (paced to the wall clock when RealTime).</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            var clock = System.Diagnostics.Stopwatch.StartNew();
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                Step();
                if (RealTime) { int wait = (int)((i + 1) * FrameTime * 1000 / Math.Max(Time.timeScale, 0.01f) - clock.ElapsedMilliseconds); if (wait > 0) Thread.Sleep(wait); }
            }
        }

        public static void SendToAll(string method, object arg)
        {
            foreach (var mb in Behaviours())
            {
                var m = FindMethod(mb.GetType(), method, arg == null ? 0 : 1);
                if (m != null) Invoke(mb, m, arg == null ? null : new[] { arg });
            }
        }

        public static void Quit()
        {
            SendToAll("OnApplicationQuit", null);
            QuitRequested = true;
        }

        // ----- coroutines -----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.go.activeInHierarchy)
            {
                Log.WriteLine($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { Owner = owner, Root = routine };
            co.Stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator root)
        {
            foreach (var c in coroutines.Where(c => c.Owner == (object)owner && c.Root == root).ToList()) Finish(c);
        }

        static int AdvancedFrame(Coroutine c) => c.WaitUntilTime < 0 ? (int)-c.WaitUntilTime : -1;

        static void Advance(Coroutine co)
        {
            while (true)
            {
                if (co.Stack.Count == 0) { Finish(co); return; }
                var top = co.Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { LogException(e); Finish(co); return; }
                if (!moved) { co.Stack.Pop(); continue; }
                var y = top.Current;
                co.Waiting = y;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { co.Stack.Push(nested); continue; }
                if (y is CustomYieldInstruction custom) { if (!custom.keepWaiting) continue; }
                if (y is WaitForSeconds w) co.WaitUntilTime = Time.time + w.seconds;
                else co.WaitUntilTime = -Time.frameCount;
                return;
            }
        }

        static void Finish(Coroutine co) { co.Done = true; coroutines.Remove(co); }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.Done) continue;
                if (co.Owner.destroyed || !co.Owner.go.activeInHierarchy) { Finish(co); continue; }
                if ((co.Waiting is WaitForEndOfFrame) != endOfFrame) continue;
                bool ready = co.Waiting switch
                {
                    WaitForSeconds _ => Time.time >= co.WaitUntilTime,
                    Coroutine other => other.Done,
                    CustomYieldInstruction c => !c.keepWaiting,
                    WaitForEndOfFrame _ => true,
                    _ => AdvancedFrame(co) < Time.frameCount,
                };
                if (ready) Advance(co);
            }
        }

        // ----- destroy -----
        internal static void Destroy(Object obj, float t)
        {
            if ((object)obj == null || obj.destroyed) return;
            toDestroy.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed) return;
            // A Transform passed here takes its whole GameObject with it. Unity refuses to destroy
            // a Transform component and logs an error instead.
            if (obj is GameObject g)
            {
                foreach (var t in g.tr.children.ToList()) DestroyNow(t.go);
                bool wasActive = g.activeInHierarchy;
                foreach (var c in g.components.ToList()) DestroyComponent(c, wasActive);
                g.tr.par?.children.Remove(g.tr);
                g.destroyed = true;
                objects.Remove(g);
            }
            else if (obj is Transform tr) DestroyNow(tr.go);
            else if (obj is Component c) { DestroyComponent(c, c.go.activeInHierarchy); c.go.components.Remove(c); }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool wasActive)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb && !c.go.isPrefab)
            {
                if (wasActive && mb.awoken && mb.en) Call(mb, "OnDisable");
                if (mb.awoken) Call(mb, "OnDestroy");
                coroutines.RemoveAll(r => r.Owner == mb);
            }
            c.destroyed = true;
        }

        // ----- messages -----
        internal static void SendMessage(GameObject g, string name, object value)
        {
            // Every live MonoBehaviour on the object receives the message whether or not the
            // object is active. Unity does not send messages to inactive objects.
            bool found = false;
            foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (mb.destroyed) continue;
                var m = (value != null ? FindMethod(mb.GetType(), name, 1) : null) ?? FindMethod(mb.GetType(), name, 0) ?? FindMethod(mb.GetType(), name, 1);
                if (m == null) continue;
                found = true;
                object r = Invoke(mb, m, m.GetParameters().Length == 0 ? null : new[] { value });
                if (r is IEnumerator it) StartCoroutine(mb, it);
            }
            if (!found) Log.WriteLine($"SendMessage {name} has no receiver!");
        }

        // ----- instantiate -----
        internal static Object Clone(Object original, Transform parent, Vector3? pos, Quaternion? rot)
        {
            if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject || original is Component)
            {
                var src = original as GameObject ?? ((Component)original).go;
                if (src.isPrefab && !src.prefabFilled) FillSlots(src, true);
                var map = new Dictionary<object, object>();
                suspended++;
                GameObject copy;
                try
                {
                    copy = CloneTree(src, map);
                    foreach (var pair in map.ToList()) if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
                    copy.name = src.name + "(Clone)";
                    if (parent != null) copy.tr.SetParent(parent, false);
                    if (pos.HasValue) copy.tr.position = pos.Value;
                    if (rot.HasValue) copy.tr.rotation = rot.Value;
                }
                finally { suspended--; }
                if (copy.activeInHierarchy) HierarchyActiveChanged(copy, true);
                return original is GameObject ? copy : (Object)map[original];
            }
            // MemberwiseClone makes a shallow copy, so list, array and other reference fields of
            // the asset stay shared with the original. Unity's Instantiate of an asset copies its
            // serialized data into independent values.
            var asset = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
            asset.name = original.name + "(Clone)";
            return asset;
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            g.active = src.active;
            map[src] = g;
            map[src.tr] = g.tr;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType());
                n.go = g;
                g.components.Add(n);
                map[c] = n;
            }
            foreach (var t in src.tr.children)
            {
                var child = CloneTree(t.go, map);
                child.tr.par = g.tr;
                g.tr.children.Add(child.tr);
            }
            return g;
        }

        static IEnumerable<FieldInfo> Fields(Type t, bool serializedOnly)
        {
            for (var k = t; k != null && k != typeof(MonoBehaviour) && k != typeof(Behaviour) && k != typeof(Component) && k != typeof(Object); k = k.BaseType)
                foreach (var f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (serializedOnly && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    yield return f;
                }
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Transform ft)
            {
                var tt = (Transform)to;
                tt.localPosition = ft.localPosition; tt.localRotation = ft.localRotation; tt.localScale = ft.localScale;
                // Of a RectTransform's layout, only sizeDelta is carried over here. Unity's
                // Instantiate also copies the anchors and pivot.
                if (ft is RectTransform fr && tt is RectTransform rr) { rr.sizeDelta = fr.sizeDelta; }
                return;
            }
            if (from is Behaviour fb) ((Behaviour)to).en = fb.en;
            bool engineType = from.GetType().Assembly == EngineAssembly;
            foreach (var f in Fields(from.GetType(), !engineType))
                f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is IRemappable r) return r.CloneWith(x => Remap(x, map));
            if (v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Array a)
            {
                var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
                return n;
            }
            var t = v.GetType();
            if (IsList(t))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) n.Add(Remap(x, map));
                return n;
            }
            if (IsPlainClass(t) && t.GetConstructor(Type.EmptyTypes) != null)
            {
                var n = Activator.CreateInstance(t);
                foreach (var f in Fields(t, t.Assembly != EngineAssembly)) f.SetValue(n, Remap(f.GetValue(v), map));
                return n;
            }
            // Any other reference object, such as a Dictionary or a class without [Serializable],
            // is returned as is, so the clone and the original share it. Unity does not serialize
            // such fields, so a Unity clone keeps whatever its own field initializer made.
            return v;
        }

        // ----- scenes -----
        internal static void RequestScene(string name) => pendingScene = name;

        /// <summary>Destroys what is not DontDestroyOnLoad, builds the named scene, fills its unset slots and wakes it.</summary>
        public static void LoadSceneNow(string name)
        {
            if (!scenes.TryGetValue(name, out var build)) { Log.WriteLine($"Scene '{name}' couldn't be loaded because it has not been added to the build settings."); return; }
            foreach (var g in objects.Where(g => g.tr.parent == null && !g.dontDestroy).ToList()) DestroyNow(g);
            foreach (var d in toDestroy.Where(d => d.obj.destroyed).ToList()) toDestroy.Remove(d);
            int first = objects.Count;
            suspended++;
            try { CurrentScene = name; build(); }
            finally { suspended--; }
            var built = objects.Skip(first).Where(g => !g.destroyed).ToList();
            foreach (var g in built.Where(g => g.tr.parent == null)) FillSlots(g, false);
            foreach (var g in built.Where(g => g.tr.parent == null && g.active)) HierarchyActiveChanged(g, true);
        }

        /// <summary>
        /// Does what a saved scene holds for slots the example left unset: a field of one of the project's component
        /// types is bound to that type's single instance in the scene (in a prefab: in the prefab); any other component,
        /// GameObject or asset slot gets a new blank child or placeholder; null strings, lists and arrays become empty.
        /// </summary>
        public static void FillSlots(GameObject root, bool prefab)
        {
            // (slots the scene marks as None with LeaveEmpty stay null)
            suspended++;
            try
            {
                root.prefabFilled = true;
                var comps = root.GetComponentsInChildren<Component>(true).Where(c => !(c is Transform)).ToList();
                var scope = prefab ? comps : FindObjects(typeof(Component), true).Cast<Component>().ToList();
                foreach (var c in comps)
                {
                    if (c.GetType().Assembly == EngineAssembly) continue;
                    foreach (var f in Fields(c.GetType(), true))
                    {
                        if (f.GetCustomAttribute<HideInInspector>() != null || emptySlots.Contains((c, f.Name))) continue;
                        var cur = f.GetValue(c);
                        if (cur != null && !(cur is Object uo && uo.destroyed)) { FillPlain(cur); continue; }
                        var v = Placeholder(f.FieldType, f.Name, c, scope, prefab);
                        if (v != null) f.SetValue(c, v);
                    }
                }
            }
            finally { suspended--; }
        }

        static readonly HashSet<(Object, string)> emptySlots = new HashSet<(Object, string)>();
        /// <summary>Marks reference slots that the scene holds as None: FillSlots leaves them null.</summary>
        public static void LeaveEmpty(Component owner, params string[] fields) { foreach (var f in fields) emptySlots.Add((owner, f)); }

        static object Placeholder(Type t, string name, Component owner, List<Component> scope, bool prefab)
        {
            var empty = Empty(t);
            if (empty != null) return empty;
            if (t == typeof(GameObject)) return Child(owner, name, prefab);
            if (typeof(Component).IsAssignableFrom(t))
            {
                if (t.Assembly != EngineAssembly)
                {
                    var found = scope.Where(c => t.IsInstanceOfType(c)).Take(2).ToList();
                    return found.Count == 1 ? found[0] : null;
                }
                if (t.IsAbstract) return null;
                var g = Child(owner, name, prefab);
                return typeof(Transform).IsAssignableFrom(t) ? g.tr : g.AddComponent(t);
            }
            if (typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
            {
                var a = (Object)Activator.CreateInstance(t);
                a.name = name;
                return a;
            }
            if (IsPlainClass(t) && t.GetConstructor(Type.EmptyTypes) != null)
            {
                var n = Activator.CreateInstance(t);
                FillPlain(n);
                return n;
            }
            return null;
        }

        /// <summary>The empty value a saved scene holds for a string, array or List slot; null for other types.</summary>
        static object Empty(Type t)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            return IsList(t) ? Activator.CreateInstance(t) : null;
        }

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        /// <summary>A [Serializable] class outside the .NET library: Unity serializes it inline, field by field.</summary>
        static bool IsPlainClass(Type t) => t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;

        /// <summary>Null string, array and List fields of a plain [Serializable] object become empty (one level deep).</summary>
        static void FillPlain(object o)
        {
            if (o is Object || !IsPlainClass(o.GetType())) return;
            foreach (var f in Fields(o.GetType(), true))
                if (f.GetValue(o) == null && Empty(f.FieldType) is object e) f.SetValue(o, e);
        }

        static GameObject Child(Component owner, string name, bool prefab)
        {
            var g = new GameObject(name);
            g.tr.SetParent(owner.transform, false);
            if (prefab) { g.isPrefab = true; objects.Remove(g); }
            return g;
        }
    }
}
