// Stand-in for the Unity engine's animation, audio, rendering, particles, camera and navigation
// (UnityEngine.AI.NavMeshAgent) components, kept plain. Animator clips are replaced by timed events
// that the host attaches to a parameter; art and sounds are named placeholders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    /// <summary>An event the host attaches in place of a clip: run seconds after a trigger, or every seconds while a float is above zero.</summary>
    [Serializable]
    internal sealed class AnimatorEvent
    {
        [SerializeField] internal int id;
        [SerializeField] internal float seconds;
        [SerializeField] internal bool repeat;
        [SerializeField] internal Action<Animator> action;
    }

    public class Animator : Behaviour
    {
        static readonly List<Animator> all = new List<Animator>();
        [SerializeField] List<AnimatorEvent> events = new List<AnimatorEvent>();
        [SerializeField] AnimatorUpdateMode _updateMode;
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        readonly List<KeyValuePair<AnimatorEvent, float>> scheduled = new List<KeyValuePair<AnimatorEvent, float>>();
        readonly Dictionary<AnimatorEvent, float> repeating = new Dictionary<AnimatorEvent, float>();
        float clock;

        public Animator() { all.Add(this); }

        public AnimatorUpdateMode updateMode { get { return _updateMode; } set { _updateMode = value; } }

        /// <summary>The parameter id: the signed CRC-32 of its name.</summary>
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return unchecked((int)~crc);
        }

        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        public void SetTrigger(int id)
        {
            // The trigger stays set until ResetTrigger, because nothing here consumes it, while
            // Unity's transitions reset a trigger when they use it.
            bools[id] = true;
            foreach (AnimatorEvent e in events)
                if (e.id == id && !e.repeat) scheduled.Add(new KeyValuePair<AnimatorEvent, float>(e, clock + e.seconds));
        }
        public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }
        public void ResetTrigger(int id) { bools[id] = false; }
        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public void SetBool(int id, bool value) { bools[id] = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { return bools.TryGetValue(id, out bool v) && v; }
        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
        public void SetFloat(int id, float value) { floats[id] = value; }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { return floats.TryGetValue(id, out float v) ? v : 0f; }

        /// <summary>The host's clip event: runs the action seconds after the trigger is set (repeat: every seconds while the float is above zero).</summary>
        public void AddEvent(string parameter, float seconds, Action<Animator> action, bool repeat = false)
        {
            events.Add(new AnimatorEvent { id = StringToHash(parameter), seconds = seconds, action = action, repeat = repeat });
        }

        internal static void Tick()
        {
            all.RemoveAll(a => a.destroyed);
            foreach (Animator a in all.ToArray())
                if (a.enabled && !a.gameObject.prefab && a.gameObject.activeInHierarchy) a.Advance();
        }

        void Advance()
        {
            float dt = _updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            clock += dt;
            foreach (KeyValuePair<AnimatorEvent, float> due in scheduled.Where(s => s.Value <= clock + 1e-4f).ToArray())
            {
                scheduled.Remove(due);
                Run(due.Key);
            }
            foreach (AnimatorEvent e in events.Where(e => e.repeat).ToArray())
            {
                float t = GetFloat(e.id) > 0f && repeating.TryGetValue(e, out float since) ? since + dt : 0f;
                if (GetFloat(e.id) > 0f && t >= e.seconds - 1e-4f) { t = 0f; Run(e); }
                repeating[e] = t;
            }
        }

        void Run(AnimatorEvent e)
        {
            try { e.action(this); }
            catch (Exception ex) { Engine.Report(ex); }
        }
    }

    public sealed class AudioClip : Object
    {
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
        public float length { get; private set; }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip _clip;
        [SerializeField] bool _loop;
        [SerializeField] float _pitch = 1f, _volume = 1f;
        float playedAt = -1f;
        readonly List<KeyValuePair<AudioClip, float>> shots = new List<KeyValuePair<AudioClip, float>>();

        public AudioClip clip { get { return _clip; } set { _clip = value; } }
        public bool loop { get { return _loop; } set { _loop = value; } }
        public float pitch { get { return _pitch; } set { _pitch = value; } }
        public float volume { get { return _volume; } set { _volume = Mathf.Clamp(value, 0f, 1f); } }
        public bool isPlaying { get { return Playing.Any(); } }

        /// <summary>The clips sounding now (for the host's screen).</summary>
        public IEnumerable<AudioClip> Playing
        {
            get
            {
                float now = Time.unscaledTime;
                if (playedAt >= 0f && _clip != null && (_loop || now - playedAt < _clip.length)) yield return _clip;
                foreach (KeyValuePair<AudioClip, float> shot in shots)
                    if (shot.Value > now) yield return shot.Key;
            }
        }

        public void Play() { playedAt = Time.unscaledTime; }
        public void Stop() { playedAt = -1f; shots.Clear(); }
        public void PlayOneShot(AudioClip clip)
        {
            shots.RemoveAll(s => s.Value <= Time.unscaledTime);
            if (clip != null) shots.Add(new KeyValuePair<AudioClip, float>(clip, Time.unscaledTime + clip.length));
        }
    }

    public sealed class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public sealed class Material : Object
    {
        public Color color { get; set; } = Color.white;
    }

    public class Renderer : Component
    {
        [SerializeField] bool _enabled = true;
        Material _material;
        public bool enabled { get { return _enabled; } set { _enabled = value; } }
        public Material material { get { return _material ?? (_material = new Material()); } set { _material = value; } }
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        /// <summary>
        /// Does nothing here; Unity's Clear removes all points of the trail.
        /// </summary>
        public void Clear() { }
    }

    public class LineRenderer : Renderer
    {
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        /// <summary>
        /// The positions are dropped here, while Unity stores them as the line's points.
        /// </summary>
        public void SetPositions(Vector3[] positions) { }
    }

    public class ParticleSystem : Component
    {
        float until = -1f;
        public int emitted { get; private set; }
        public bool isEmitting { get { return Time.time < until; } }

        /// <summary>Emits count particles: the system shows as emitting for about a second.</summary>
        public void Emit(int count)
        {
            emitted += count;
            until = Time.time + 1f;
        }
    }

    public class Camera : Behaviour { }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        static readonly List<NavMeshAgent> all = new List<NavMeshAgent>();
        [SerializeField] float _speed = 3.5f;
        bool moving;

        public NavMeshAgent() { all.Add(this); }

        public float speed { get { return _speed; } set { _speed = value; } }
        public Vector3 destination { get; private set; }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            moving = true;
            // Always true here, and the agent then moves in a straight line, while Unity returns
            // false when no path can be requested.
            return true;
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            moving = false;
            // Always true here, with no NavMesh check, while Unity returns false when no NavMesh
            // is near the position.
            return true;
        }

        /// <summary>Moves each agent straight toward its destination, in scaled time.</summary>
        internal static void Tick()
        {
            all.RemoveAll(a => a.destroyed);
            foreach (NavMeshAgent a in all.ToArray())
                if (a.moving && a.enabled && !a.gameObject.prefab && a.gameObject.activeInHierarchy)
                    a.transform.position = Vector3.MoveTowards(a.transform.position, a.destination, a._speed * Time.deltaTime);
        }
    }
}
