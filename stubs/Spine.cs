// Stand-in for the Spine runtime (Spine, Spine.Unity): no skeleton or art. SkeletonAnimation plays the
// placeholder animation data given in its `clips` list (name, duration, events at times): on each of its
// Updates it advances its AnimationState by Time.deltaTime * timeScale and raises state.Event for every
// event time passed, looping if asked, then moves on to queued animations. No data, no events.
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

namespace Spine
{
    public class EventData
    {
        public string name;
        public EventData(string name) { this.name = name; }
    }

    public class Event
    {
        public EventData Data { get; private set; }
        public Event(EventData data) { Data = data; }
    }

    public class TrackEntry
    {
        public int TrackIndex { get; internal set; }
        public bool Loop { get; internal set; }
        public float Delay { get; internal set; }   // for a queued entry: the previous entry's time at which it starts
        public float TrackTime { get; internal set; }
        internal SpineClip clip;
        internal float lastTime = float.NegativeInfinity;
        internal float Duration { get { return clip != null ? Math.Max(0f, clip.duration) : 0f; } }
    }

    public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

    public class AnimationState
    {
        public event TrackEntryEventDelegate Event;

        internal SkeletonAnimation owner;
        readonly SortedDictionary<int, TrackEntry> current = new SortedDictionary<int, TrackEntry>();
        readonly Dictionary<int, List<TrackEntry>> queues = new Dictionary<int, List<TrackEntry>>();

        internal AnimationState(SkeletonAnimation owner) { this.owner = owner; }

        TrackEntry NewEntry(int track, string animationName, bool loop)
        {
            var clips = owner.clips;
            SpineClip clip = null;
            if (clips != null && clips.Count > 0)
            {
                clip = clips.Find(c => c != null && c.name == animationName);
                if (clip == null) throw new ArgumentException("Animation not found: " + animationName, "animationName");
            }
            return new TrackEntry { TrackIndex = track, clip = clip, Loop = loop };
        }

        List<TrackEntry> Queue(int track)
        {
            List<TrackEntry> q;
            if (!queues.TryGetValue(track, out q)) queues[track] = q = new List<TrackEntry>();
            return q;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var e = NewEntry(trackIndex, animationName, loop);
            current[trackIndex] = e;
            Queue(trackIndex).Clear();
            return e;
        }

        // Queues after the track's last entry; delay <= 0 counts from the end of that entry's
        // (current loop of its) animation. On an empty track it starts after `delay`.
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var e = NewEntry(trackIndex, animationName, loop);
            var q = Queue(trackIndex);
            TrackEntry last;
            if (q.Count > 0) last = q[q.Count - 1];
            else if (!current.TryGetValue(trackIndex, out last) || last == null)
            {
                e.TrackTime = -Math.Max(0f, delay);
                current[trackIndex] = e;
                return e;
            }
            if (delay <= 0f)
            {
                float d = last.Duration, t = Math.Max(0f, last.TrackTime);
                if (d > 0f) delay += last.Loop ? d * (1 + (int)(t / d)) : Math.Max(d, t);
                else delay = t;
            }
            e.Delay = delay;
            q.Add(e);
            return e;
        }

        public void ClearTracks()
        {
            current.Clear();
            queues.Clear();
        }

        public void Update(float delta)
        {
            foreach (int track in new List<int>(current.Keys))
            {
                TrackEntry e;
                if (!current.TryGetValue(track, out e) || e == null) continue;
                e.TrackTime += delta;
                while (true)
                {
                    var q = Queue(track);
                    TrackEntry next = q.Count > 0 && e.TrackTime >= q[0].Delay ? q[0] : null;
                    float over = 0f;
                    if (next != null) { over = e.TrackTime - next.Delay; e.TrackTime = next.Delay; }
                    if (!Fire(track, e)) break;          // a handler changed the track
                    if (next == null) break;
                    q.RemoveAt(0);
                    next.TrackTime = over;
                    current[track] = e = next;
                }
            }
        }

        // Raises the events whose times lie in (lastTime, TrackTime]; false if a handler replaced the entry.
        bool Fire(int track, TrackEntry e)
        {
            float from = e.lastTime, to = e.TrackTime;
            e.lastTime = to;
            if (e.clip == null || e.clip.events == null || e.clip.events.Count == 0 || to < 0f) return true;
            var keys = new List<SpineClipEvent>(e.clip.events);
            keys.RemoveAll(k => k == null);
            keys.Sort((a, b) => a.time.CompareTo(b.time));
            float d = e.Duration;
            var due = new List<SpineClipEvent>();
            if (e.Loop && d > 0f)
            {
                for (int n = (int)(Math.Max(from, 0f) / d); n * d <= to; n++)
                    foreach (var k in keys)
                    {
                        float t = n * d + k.time;
                        if (k.time <= d && t > from && t <= to) due.Add(k);
                    }
            }
            else
            {
                foreach (var k in keys)
                    if (k.time <= d && k.time > from && k.time <= to) due.Add(k);
            }
            for (int i = 0; i < due.Count; i++)
            {
                if (Event != null) Event(e, new Event(new EventData(due[i].name)));
                TrackEntry now;
                if (!current.TryGetValue(track, out now) || now != e) return false;
            }
            return true;
        }
    }
}

namespace Spine.Unity
{
    // Placeholder animation data: an animation's name, its length in seconds and its events.
    [Serializable]
    public class SpineClip
    {
        public string name;
        public float duration = 1f;
        public List<SpineClipEvent> events = new List<SpineClipEvent>();
        public SpineClip() { }
        public SpineClip(string name, float duration, params SpineClipEvent[] events)
        { this.name = name; this.duration = duration; this.events = new List<SpineClipEvent>(events); }
    }

    // A named event at `time` seconds from the animation's start.
    [Serializable]
    public class SpineClipEvent
    {
        public float time;
        public string name;
        public SpineClipEvent() { }
        public SpineClipEvent(float time, string name) { this.time = time; this.name = name; }
    }

    public class SkeletonAnimation : MonoBehaviour
    {
        public List<SpineClip> clips = new List<SpineClip>();
        public float timeScale = 1f;

        [NonSerialized] Spine.AnimationState _state;
        // One state per component (a copied reference from a cloned prefab is not reused).
        public Spine.AnimationState state
        {
            get
            {
                if (_state == null || _state.owner != this) _state = new Spine.AnimationState(this);
                return _state;
            }
        }

        public virtual void Update()
        {
            state.Update(Time.deltaTime * timeScale);
        }
    }
}
