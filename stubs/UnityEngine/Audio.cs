// Stand-in for the Unity engine's audio and legacy animation (AudioClip, AudioSource, AnimationClip,
// Animation, AnimationState), UnityEngine.Events.UnityEvent, the UI Slider and the Unity Analytics
// service. Nothing is heard or animated: clips have a length and playback time advances with the
// frames. Own code written from the project's callers.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        private float _length;

        internal AudioClip(string name, float length)
        {
            this.name = name;
            _length = length;
        }

        /// <summary>Length in seconds.</summary>
        public float length { get { return _length; } }

        /// <summary>A clip of lengthSamples samples per channel at frequency Hz (host API too).</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (frequency <= 0) throw new ArgumentException("frequency must be positive", nameof(frequency));
            return new AudioClip(name, (float)lengthSamples / frequency);
        }
    }

    public class AudioSource : Behaviour
    {
        private AudioClip _clip;
        private bool playing;

        public bool loop;
        /// <summary>Playback position in seconds.</summary>
        public float time;

        /// <summary>Recorded PlayOneShot calls, oldest first (host API).</summary>
        public readonly List<(AudioClip clip, float volume)> OneShots = new List<(AudioClip clip, float volume)>();

        // A new clip stops the old one.
        public AudioClip clip
        {
            get { return _clip; }
            set
            {
                if (!ReferenceEquals(value, _clip)) { playing = false; time = 0f; }
                _clip = value;
            }
        }

        public bool isPlaying { get { return playing && _clip != null; } }

        // Plays from the current time; a playing clip restarts.
        public void Play()
        {
            if (_clip == null) return;
            if (playing) time = 0f;
            playing = true;
        }

        public void Stop()
        {
            playing = false;
            time = 0f;
        }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null)
            {
                Debug.LogError("PlayOneShot was called with a null AudioClip.");
                return;
            }
            OneShots.Add((clip, volumeScale));
        }

        // Time runs while playing; at the end a looping clip wraps, another stops and rewinds.
        internal override void EngineFrame(float dt)
        {
            if (!isPlaying) return;
            time += dt;
            float len = _clip.length;
            if (time < len) return;
            if (loop && len > 0f) time %= len;
            else Stop();
        }
    }

    public class AnimationClip : Object
    {
        /// <summary>Length in seconds. Read-only in Unity; settable here so the host can make clips.</summary>
        public float length { get; set; }
    }

    public class AnimationState
    {
        public AnimationClip clip;
        public string name;
        public float time;
        public float speed = 1f;
        public bool enabled;
        internal Animation owner;

        public float length { get { return clip != null ? clip.length : 0f; } }
    }

    public class Animation : Behaviour
    {
        private List<AnimationState> _states = new List<AnimationState>();

        // A copied Animation (Instantiate) gets states of its own on first use.
        private List<AnimationState> states
        {
            get
            {
                if (_states.Exists(s => !ReferenceEquals(s.owner, this)))
                    _states = _states.ConvertAll(s => new AnimationState
                        { clip = s.clip, name = s.name, time = s.time, speed = s.speed, enabled = s.enabled, owner = this });
                return _states;
            }
        }

        /// <summary>The default clip, played by Play().</summary>
        public AnimationClip clip;

        public AnimationState this[string name] { get { return State(name); } }

        // A clip added under an existing name replaces it.
        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null) throw new ArgumentNullException(nameof(clip));
            AnimationState s = State(newName);
            if (s == null) states.Add(s = new AnimationState { name = newName, owner = this });
            s.clip = clip;
            s.time = 0f;
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState s = State(name);
            return s != null ? s.clip : null;
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = State(name);
            return s != null && s.enabled;
        }

        public bool Play()
        {
            if (clip == null) return false;
            AnimationState s = states.Find(x => x.clip == clip);
            if (s == null)
            {
                AddClip(clip, clip.name);
                s = State(clip.name);
            }
            return Play(s.name);
        }

        // Stops (and rewinds) the others; the state plays on from its time.
        public bool Play(string animation)
        {
            AnimationState s = State(animation);
            if (s == null)
            {
                Debug.LogError("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (AnimationState o in states)
                if (o != s) { o.enabled = false; o.time = 0f; }
            s.enabled = true;
            return true;
        }

        // Playing states advance; a state that reaches its end stops and rewinds.
        internal override void EngineFrame(float dt)
        {
            foreach (AnimationState s in states)
            {
                if (!s.enabled) continue;
                s.time += dt * s.speed;
                if (s.time >= s.length || s.time < 0f) { s.enabled = false; s.time = 0f; }
            }
        }

        private AnimationState State(string name)
        {
            return states.Find(x => x.name == name);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        // Listeners added or removed during the call take effect next time.
        public void Invoke()
        {
            foreach (UnityAction a in listeners.ToArray()) a();
        }
    }
}

namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        public float value;
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok,
    }

    /// <summary>The analytics service: events are recorded in Events (host API) and logged.</summary>
    public static class Analytics
    {
        public static readonly List<(string name, IDictionary<string, object> data)> Events =
            new List<(string name, IDictionary<string, object> data)>();

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Events.Add((customEventName, eventData));
            StringBuilder sb = new StringBuilder("Analytics: " + customEventName);
            if (eventData != null)
                foreach (KeyValuePair<string, object> kv in eventData) sb.Append(' ').Append(kv.Key).Append('=').Append(kv.Value);
            Debug.Log(sb.ToString());
            return AnalyticsResult.Ok;
        }

        internal static void ResetState() { Events.Clear(); }
    }
}
