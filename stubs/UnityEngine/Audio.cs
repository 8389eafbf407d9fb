// Stand-in for Unity's audio (AudioSource, AudioClip, UnityEngine.Audio.AudioMixer): no sound is made. An
// AudioSource keeps its clip, volume and loop settings and its play state: after Play it counts as
// playing for the clip's length (for ever when looping), until Stop or while disabled; after PlayOneShot it
// counts as playing for the clip's length. An AudioMixer keeps the values set on its exposed parameters.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>Seconds the clip lasts (placeholder data; a blank clip lasts 0).</summary>
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        [System.NonSerialized] bool playing;
        [System.NonSerialized] float startedAt, oneShotsUntil;

        public bool isPlaying => isActiveAndEnabled && (Time.unscaledTime < oneShotsUntil
            || (playing && clip != null && (loop || Time.unscaledTime - startedAt < clip.length)));

        public void Play()
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            playing = true;
            startedAt = Time.unscaledTime;
        }

        public void Stop() { playing = false; oneShotsUntil = 0; }

        public void PlayOneShot(AudioClip clip)
        {
            if (!isActiveAndEnabled) return;
            if (clip != null) oneShotsUntil = Mathf.Max(oneShotsUntil, Time.unscaledTime + clip.length);
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}
