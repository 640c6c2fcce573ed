// Stand-in for the Unity engine's built-in components and assets, kept as fields and flags: no rendering, physics or sound (plain, for running the scripts without Unity).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // ---- rendering ----

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
    }

    public class ParticleRenderer : Renderer
    {
    }

    public class Sprite : Object
    {
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = string.Empty;
        public Color color { get; set; } = Color.white;
    }

    // ---- animation ----

    // Keeps the state given to Play (with the time it started) and the parameters; every state
    // lasts one second of scaled time.
    public class Animator : Behaviour
    {
        const float StateLength = 1f;
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();

        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, bool> triggers = new Dictionary<string, bool>();
        string stateName = string.Empty;
        double stateStart;

        /// <summary>
        /// Internal here, so scripts cannot call it; Unity's Animator.StringToHash is public.
        /// </summary>
        internal static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name) h = (h ^ c) * 16777619;
                names[h] = name;
                return h;
            }
        }

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
        /// <summary>
        /// Parameters are only stored here: no transitions run, so SetBool and SetTrigger never
        /// change the state and a trigger is never reset, unlike Unity's state machine.
        /// </summary>
        public void SetTrigger(string name) { triggers[name] = true; }

        // Starts the state at normalizedTime; with no time given, a state already playing goes on.
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (stateName == null) stateName = string.Empty;
            string shortName = stateName.StartsWith("Base Layer.", StringComparison.Ordinal) ? stateName.Substring(11) : stateName;
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (shortName == this.stateName) return;
                normalizedTime = 0f;
            }
            this.stateName = shortName;
            stateStart = Time.timeD - normalizedTime * StateLength;
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            string n;
            Play(names.TryGetValue(stateNameHash, out n) ? n : stateName, layer, normalizedTime);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(stateName, StateLength, (float)(Time.timeD - stateStart) / StateLength);
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string stateName;
        readonly float _length;
        readonly float _normalizedTime;

        internal AnimatorStateInfo(string stateName, float length, float normalizedTime)
        {
            this.stateName = stateName ?? string.Empty;
            _length = length;
            _normalizedTime = normalizedTime;
        }

        public int fullPathHash { get { return Animator.StringToHash("Base Layer." + stateName); } }
        public float length { get { return _length; } }
        public float normalizedTime { get { return _normalizedTime; } }

        public bool IsName(string name)
        {
            return name == stateName || name == "Base Layer." + stateName;
        }
    }

    // ---- particles ----

    // Play/Stop set isPlaying; Emit counts the particles in particleCount (they never die here).
    public class ParticleSystem : Component
    {
        bool _isPlaying;
        bool _emissionEnabled = true;
        int _particleCount;

        public bool isPlaying { get { return _isPlaying; } }
        public int particleCount { get { return _particleCount; } }

        public EmissionModule emission { get { return new EmissionModule(this); } }

        // Plays this system and the ones below it.
        public void Play()
        {
            // Playing emits nothing here, as particleCount grows only through Emit, while a
            // playing system in Unity emits by its emission settings.
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p._isPlaying = true;
        }

        public void Stop()
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p._isPlaying = false;
        }

        public void Emit(int count)
        {
            if (count > 0) _particleCount += count;
        }

        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system) { this.system = system; }

            public bool enabled
            {
                get { return system._emissionEnabled; }
                set { system._emissionEnabled = value; }
            }
        }
    }

    // ---- physics (no simulation) ----

    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1
    }

    // Forces change the velocity (force / mass); nothing moves the body.
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float mass { get; set; } = 1f;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            float m = mass > 0f ? mass : 1f;
            // Velocity changes at once here; in Unity the force is applied at the next physics
            // step, so velocity read right after AddForce does not yet show it.
            velocity += force / m * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
        }

        // The linear part of the force (no torque: no shapes to give an inertia).
        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force)
        {
            AddForce(force, mode);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        // The world-space box around the shape (a point at the offset for the base shape).
        public Bounds bounds
        {
            get
            {
                Transform t = transform;
                Vector2 half = ShapeSize * 0.5f;
                Vector3 first = t.TransformPoint(offset - half);
                Vector3 min = first, max = first;
                foreach (Vector2 corner in new Vector2[] { new Vector2(-half.x, half.y), new Vector2(half.x, -half.y), half })
                {
                    Vector3 p = t.TransformPoint(offset + corner);
                    min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
                    max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        internal virtual Vector2 ShapeSize
        {
            get { return Vector2.zero; }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override Vector2 ShapeSize
        {
            get { return size; }
        }
    }

    // ---- camera ----

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        /// <summary>
        /// A fixed value here unless set; Unity's camera aspect follows the screen or render target
        /// until assigned.
        /// </summary>
        public float aspect { get; set; } = 16f / 9f;
    }

    // ---- sound (none is heard) ----

    public class AudioClip : Object
    {
        int samples;
        int frequency;

        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.samples = lengthSamples;
            clip.frequency = frequency;
            return clip;
        }
    }

    // isPlaying: from Play until Stop, or until a non-looping clip of known length ends
    // (in unscaled time).
    public class AudioSource : Behaviour
    {
        bool _playing;
        double _playStart;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }

        public bool isPlaying
        {
            get
            {
                if (!_playing) return false;
                // Pitch is not used here: at pitch 2 a clip stays playing for its whole length,
                // while Unity's playback at that pitch ends in half the time.
                if (!loop && clip != null && clip.length > 0f && Time.unscaledTimeD - _playStart >= clip.length) _playing = false;
                return _playing;
            }
        }

        public void Play()
        {
            _playing = true;
            _playStart = Time.unscaledTimeD;
        }

        public void Stop()
        {
            _playing = false;
        }
    }

    // ---- assets ----

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Cloner.CreateInstance(type);
            EngineLoop.CallAwakeAndEnable(so);
            return so;
        }
    }
}
