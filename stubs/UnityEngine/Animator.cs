// Stand-in for Unity's Animator: an inert part that keeps its parameters (SetTrigger, SetBool, GetBool) and
// plays the placeholder animation data the example gives it. `clips` maps a state or trigger name to an
// AnimClip (length and events at times). A clip starts when its name is triggered (SetTrigger), or set by a
// bool (SetBool(name, true) starts `name`, SetBool(name, false) starts "!" + name, on a change); the clip
// named by `defaultState` starts whenever the animator becomes active and enabled, as Unity's entry state.
// While the animator is active, each frame (Engine.Frame) advances the clip by Time.deltaTime and raises
// every event whose time has come through gameObject.SendMessage(function, arg), as Unity's animation events
// do. Deactivating the animator stops its clip. No data, no events.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Placeholder animation data: seconds it lasts and the events (method name and argument) at times.</summary>
    public class AnimClip
    {
        public string name;
        public float length;
        public List<(float time, string function, object arg)> events = new List<(float, string, object)>();
    }

    public class Animator : Behaviour
    {
        public Dictionary<string, AnimClip> clips = new Dictionary<string, AnimClip>();
        public string defaultState;
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        [NonSerialized] string playingName;
        [NonSerialized] List<(float time, string function, object arg)> pending;
        [NonSerialized] float clipTime, clipLength;
        [NonSerialized] int run;
        [NonSerialized] bool wasActive;

        static readonly List<Animator> all = new List<Animator>();

        public Animator()
        {
            all.Add(this);
            Engine.Frame -= Tick;
            Engine.Frame += Tick;
        }

        public void SetTrigger(string name)
        {
            parameters[name] = true;
            if (StartClip(name)) parameters[name] = false;   // the transition consumes the trigger
        }

        public void SetBool(string name, bool value)
        {
            bool changed = GetBool(name) != value;
            parameters[name] = value;
            if (changed) StartClip(value ? name : "!" + name);
        }

        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;

        bool StartClip(string key)
        {
            if (key == null || !clips.TryGetValue(key, out var clip) || clip == null || !isActiveAndEnabled) return false;
            run++;
            wasActive = true;
            playingName = key;
            clipTime = 0f;
            clipLength = clip.length;
            pending = (clip.events ?? new List<(float, string, object)>()).OrderBy(e => e.time).ToList();
            return true;
        }

        static void Tick()
        {
            foreach (var a in all.ToArray())
            {
                if (a.destroyed) { all.Remove(a); continue; }
                if (a.go == null || a.go.isPrefab) continue;
                if (!a.isActiveAndEnabled) { a.wasActive = false; a.playingName = null; continue; }
                if (!a.wasActive)
                {
                    a.wasActive = true;
                    if (a.playingName == null) a.StartClip(a.defaultState);
                }
                if (a.playingName != null) a.Advance(Time.deltaTime);
            }
        }

        void Advance(float dt)
        {
            int thisRun = run;
            clipTime += dt;
            while (pending.Count > 0 && pending[0].time <= clipTime)
            {
                var e = pending[0];
                pending.RemoveAt(0);
                go.SendMessage(e.function, e.arg);
                if (run != thisRun || destroyed || !isActiveAndEnabled) return;
            }
            if (clipTime >= clipLength && pending.Count == 0) playingName = null;
        }
    }
}
