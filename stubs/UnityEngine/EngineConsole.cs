// Stand-in for the player's touches and the screen: typed commands, one a line, drive the frame loop and the
// scripts (wait, call, click, type, key, pause, resume, screen, get, quit; see the README).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class EngineConsole
    {
        public static void Run(TextReader input, TextWriter output)
        {
            string line;
            while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                output.WriteLine("> " + line);
                try { Execute(line, output); }
                catch (TargetInvocationException e) { output.WriteLine("exception: " + e.InnerException?.Message); Engine.LogException(e.InnerException); }
                catch (Exception e) { output.WriteLine("error: " + e.Message); }
                output.Flush();
            }
        }

        public static void Execute(string line, TextWriter output)
        {
            var args = Split(line);
            string cmd = args[0].ToLowerInvariant();
            switch (cmd)
            {
                case "wait": Engine.Run(float.Parse(args[1], CultureInfo.InvariantCulture)); break;
                case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), args[1], true)); Engine.Step(); break;
                case "pause": Engine.SendToAll("OnApplicationPause", true); Engine.SendToAll("OnApplicationFocus", false); break;
                case "resume": Engine.SendToAll("OnApplicationFocus", true); Engine.SendToAll("OnApplicationPause", false); break;
                case "quit": Engine.Quit(); break;
                case "screen": foreach (var s in Screen()) output.WriteLine(s); break;
                case "call":
                    {
                        var (type, target) = Target(args[1]);
                        var r = CallMethod(type, target, args[2], args.Skip(3).ToArray());
                        if (r.returned) output.WriteLine("= " + Show(r.value));
                        break;
                    }
                case "get":
                    {
                        var (type, target) = Target(args[1]);
                        object v = target;
                        foreach (var part in args[2].Split('.')) { v = Member(v?.GetType() ?? type, v, part); type = v?.GetType(); }
                        output.WriteLine(args[2] + " = " + Show(v));
                        break;
                    }
                case "click":
                    {
                        var c = Find(args[1], "onClick");
                        var interactable = c.GetType().GetProperty("interactable");
                        if (interactable != null && !(bool)interactable.GetValue(c)) { output.WriteLine("not interactable"); break; }
                        Invoke(Member(c.GetType(), c, "onClick"), "Invoke");
                        break;
                    }
                case "type":
                    {
                        var c = Find(args[1], "onEndEdit");
                        string text = string.Join(" ", args.Skip(2));
                        c.GetType().GetProperty("text").SetValue(c, text);
                        Invoke(Member(c.GetType(), c, "onValueChanged"), "Invoke", text);
                        Invoke(Member(c.GetType(), c, "onEndEdit"), "Invoke", text);
                        break;
                    }
                default: throw new ArgumentException("unknown command " + cmd);
            }
        }

        static List<string> Split(string line)
        {
            var list = new List<string>(); var b = new StringBuilder(); bool quoted = false;
            foreach (char ch in line)
            {
                if (ch == '"') { quoted = !quoted; continue; }
                if (ch == ' ' && !quoted) { if (b.Length > 0) { list.Add(b.ToString()); b.Clear(); } continue; }
                b.Append(ch);
            }
            if (b.Length > 0) list.Add(b.ToString());
            return list;
        }

        public static Type FindType(string name)
        {
            var types = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); } });
            return types.Where(t => t.Name == name || t.FullName == name).OrderBy(t => t.Assembly == typeof(Engine).Assembly ? 1 : 0).FirstOrDefault()
                   ?? throw new ArgumentException("no type " + name);
        }

        /// <summary>"Type" or "Type#n": the type and its n-th live instance (0 = first, inactive ones included), or null for statics.</summary>
        static (Type, object) Target(string spec)
        {
            var parts = spec.Split('#');
            var type = FindType(parts[0]);
            int n = parts.Length > 1 ? int.Parse(parts[1]) : 0;
            if (!typeof(Object).IsAssignableFrom(type)) return (type, null);
            var all = Engine.FindObjects(type, true).ToList();
            var active = all.Where(o => (o as Component)?.gameObject.activeInHierarchy ?? true).ToList();
            var pick = parts.Length > 1 ? all : active.Count > 0 ? active : all;
            return (type, n < pick.Count ? pick[n] : null);
        }

        static (bool returned, object value) CallMethod(Type type, object target, string name, string[] args)
        {
            var flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | (target != null ? BindingFlags.Instance : 0);
            var m = type.GetMethods(flags).Where(x => x.Name == name && !x.IsGenericMethod)
                        .FirstOrDefault(x => { var ps = x.GetParameters(); return ps.Length >= args.Length && ps.Skip(args.Length).All(p => p.IsOptional); })
                    ?? throw new ArgumentException($"no method {type.Name}.{name} taking {args.Length} argument(s)" + (target == null && typeof(Object).IsAssignableFrom(type) ? " (no live instance)" : ""));
            var ps2 = m.GetParameters();
            var values = ps2.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
            var r = m.Invoke(m.IsStatic ? null : target, values);
            if (r is IEnumerator it && target is MonoBehaviour mb) { mb.StartCoroutine(it); return (false, null); }
            return (m.ReturnType != typeof(void), r);
        }

        static object Convert(string s, Type t)
        {
            if (t == typeof(string)) return s;
            if (t.IsEnum) return Enum.Parse(t, s, true);
            if (t == typeof(bool)) return bool.Parse(s);
            if (typeof(Object).IsAssignableFrom(t)) return Target(s).Item2;
            return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        }

        static object Member(Type type, object target, string name)
        {
            var flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.FlattenHierarchy;
            for (var t = type; t != null; t = t.BaseType)
            {
                var f = t.GetField(name, flags);
                if (f != null) return f.GetValue(f.IsStatic ? null : target);
                var p = t.GetProperty(name, flags);
                if (p != null) return p.GetValue(p.GetMethod.IsStatic ? null : target);
            }
            throw new ArgumentException($"no member {type.Name}.{name}");
        }

        static void Invoke(object evt, string method, params object[] args)
        {
            if (evt == null) return;
            var m = evt.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            m?.Invoke(evt, args);
        }

        static Component Find(string name, string member)
        {
            var g = GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);
            return g.GetComponents<Component>().FirstOrDefault(c => c.GetType().GetField(member) != null || c.GetType().GetProperty(member) != null)
                   ?? throw new ArgumentException($"{name} has no {member}");
        }

        public static string Path(GameObject g) => g.transform.parent == null ? g.name : Path(g.transform.parent.gameObject) + "/" + g.name;

        /// <summary>Every active, enabled Text with its path: what the player would see.</summary>
        public static List<string> Screen()
        {
            var list = new List<string>();
            foreach (var g in Engine.AllObjects().Where(g => g.transform.parent == null)) Walk(g, list);
            return list;
        }

        static void Walk(GameObject g, List<string> list)
        {
            if (!g.activeInHierarchy) return;
            foreach (var c in g.GetComponents<Component>())
            {
                if (c.GetType().Name != "Text" || (c is Behaviour b && !b.enabled)) continue;
                var text = c.GetType().GetProperty("text")?.GetValue(c) as string ?? c.GetType().GetField("text")?.GetValue(c) as string;
                if (!string.IsNullOrEmpty(text)) list.Add(Path(g) + ": " + text.Replace("\n", " / "));
            }
            foreach (Transform t in g.transform) Walk(t.gameObject, list);
        }

        public static string Show(object v)
        {
            if (v == null) return "null";
            if (v is string s) return s;
            if (v is Object o) return o ? o.ToString() : "null (destroyed)";
            if (v is IDictionary d) return "{" + string.Join(", ", d.Keys.Cast<object>().Select(k => Show(k) + ": " + Show(d[k]))) + "}";
            if (v is IEnumerable e) return "[" + string.Join(", ", e.Cast<object>().Select(Show)) + "]";
            return System.Convert.ToString(v, CultureInfo.InvariantCulture);
        }
    }
}
