// Stand-in for Unity's built-in components (the engine is not rebuilt), as plain data since nothing is
// played or drawn: AudioSource, Animation (with AnimationState/AnimationClip), Animator, ParticleSystem,
// Renderer/SpriteRenderer, Camera, Collider/BoxCollider, Collider2D/BoxCollider2D and Canvas.
// Playing sound or animation lasts until Stop, or, when the clip's length is known (> 0) and it does not
// loop, until that much game time (Time.time) has gone by. An animation or particle system on an inactive object
// does not play, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        bool m_Playing;
        float m_StartTime;

        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public float pitch { get; set; } = 1f;

        public bool loop { get; set; }

        public bool mute { get; set; }

        // The clips given to PlayOneShot, in order (nothing is heard; tests read them).
        public readonly List<AudioClip> oneShots = new List<AudioClip>();

        float Elapsed
        {
            get { return Time.time - m_StartTime; }
        }

        bool Finished
        {
            get
            {
                if (loop || clip == null || clip.length <= 0f)
                    return false;
                return Elapsed * Math.Abs(pitch) >= clip.length;
            }
        }

        public bool isPlaying
        {
            get { return m_Playing && !Finished; }
        }

        public float time
        {
            get
            {
                if (!m_Playing)
                    return 0f;
                float t = Elapsed * Math.Abs(pitch);
                if (clip != null && clip.length > 0f)
                    t = loop ? t % clip.length : Math.Min(t, clip.length);
                return t;
            }
            set
            {
                m_StartTime = Time.time - value / Math.Max(0.0001f, Math.Abs(pitch));
            }
        }

        public void Play()
        {
            m_Playing = true;
            m_StartTime = Time.time;
        }

        public void Play(ulong delay)
        {
            // The delay is ignored and play starts at once. Unity's Play(ulong) holds the start
            // back by that many samples, counted at a 44.1 kHz rate.
            Play();
        }

        public void PlayOneShot(AudioClip clip)
        {
            oneShots.Add(clip);
        }

        /// <summary>
        /// volumeScale is ignored and only the clip is recorded. Unity plays the one-shot louder or
        /// softer by this factor.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            oneShots.Add(clip);
        }

        public void Stop()
        {
            m_Playing = false;
        }
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }

        public WrapMode wrapMode { get; set; }
    }

    public class AnimationState
    {
        internal bool m_Playing;
        internal float m_StartTime;
        float m_Speed = 1f;

        public string name { get; set; }

        public AnimationClip clip { get; set; }

        public float length
        {
            get { return clip != null ? clip.length : m_Length; }
            set { m_Length = value; }
        }

        float m_Length;

        public WrapMode wrapMode { get; set; }

        public bool enabled
        {
            get { return m_Playing; }
            set { m_Playing = value; }
        }

        public float speed
        {
            get { return m_Speed; }
            set
            {
                float t = time;
                m_Speed = value;
                time = t;
            }
        }

        public float time
        {
            get { return m_Playing ? (Time.time - m_StartTime) * m_Speed : 0f; }
            set { m_StartTime = Time.time - (m_Speed != 0f ? value / m_Speed : 0f); }
        }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }

        internal bool Playing
        {
            get
            {
                if (!m_Playing)
                    return false;
                WrapMode mode = wrapMode != WrapMode.Default ? wrapMode : (clip != null ? clip.wrapMode : WrapMode.Default);
                if (length <= 0f || mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever)
                    return true;
                return Math.Abs(time) < length;
            }
        }
    }

    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> m_States = new List<AnimationState>();

        public AnimationClip clip { get; set; }

        public WrapMode wrapMode { get; set; }

        /// <summary>
        /// An unknown name makes and keeps a new state here, with the component's wrapMode. Unity's
        /// indexer gives null for a name it does not know.
        /// </summary>
        public AnimationState this[string name]
        {
            get { return State(name, true); }
        }

        AnimationState State(string name, bool create)
        {
            foreach (AnimationState s in m_States)
                if (s.name == name)
                    return s;
            if (!create)
                return null;
            AnimationState state = new AnimationState();
            state.name = name;
            state.wrapMode = wrapMode;
            m_States.Add(state);
            return state;
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in m_States)
                    if (s.Playing)
                        return true;
                return false;
            }
        }

        public bool IsPlaying(string name)
        {
            AnimationState state = State(name, false);
            return state != null && state.Playing;
        }

        // Play(): the default clip; without one nothing plays, as in Unity.
        public bool Play()
        {
            if (clip == null)
                return false;
            AnimationState state = State(clip.name, true);
            if (state.clip == null)
                state.clip = clip;
            return Play(clip.name);
        }

        /// <summary>
        /// The mode is ignored, here and in Play(string, PlayMode). The new state always stops
        /// every other state, whatever its layer, unlike Unity's StopSameLayer.
        /// </summary>
        public bool Play(PlayMode mode)
        {
            return Play();
        }

        /// <summary>
        /// A name with no clip still plays here, because a state is made for it. In Unity, Play
        /// with an unknown name returns false and nothing plays.
        /// </summary>
        public bool Play(string animation)
        {
            if (!isActiveAndEnabled)
                return false;
            AnimationState state = State(animation, true);
            foreach (AnimationState s in m_States)
                s.m_Playing = false;
            state.m_Playing = true;
            state.m_StartTime = Time.time;
            return true;
        }

        public bool Play(string animation, PlayMode mode)
        {
            return Play(animation);
        }

        public void Stop()
        {
            foreach (AnimationState s in m_States)
                s.m_Playing = false;
        }

        public void Stop(string name)
        {
            AnimationState state = State(name, false);
            if (state != null)
                state.m_Playing = false;
        }

        /// <summary>
        /// The body is empty here. Unity's Sample applies the current states' pose to the object.
        /// </summary>
        public void Sample()
        {
        }

        public IEnumerator GetEnumerator()
        {
            return m_States.GetEnumerator();
        }
    }

    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4
    }

    // Records what the scripts ask of it: its parameters and triggers (Play is taken, nothing is played).
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();

        public float speed { get; set; } = 1f;

        public void SetTrigger(string name)
        {
            m_Parameters[name] = true;
        }

        public void SetBool(string name, bool value)
        {
            m_Parameters[name] = value;
        }

        public void SetFloat(string name, float value)
        {
            m_Parameters[name] = value;
        }

        public float GetFloat(string name)
        {
            object v;
            return m_Parameters.TryGetValue(name, out v) && v is float ? (float)v : 0f;
        }

        public void Play(string stateName)
        {
            Play(stateName, -1, 0f);
        }

        public void Play(string stateName, int layer)
        {
            Play(stateName, layer, 0f);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
        }
    }

    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float angularVelocity { get; set; }
            public float rotation { get; set; }
            public float lifetime { get; set; }
            public float startLifetime { get; set; }
            public float size { get; set; }
            public Color32 color { get; set; }
        }

        readonly List<Particle> m_Particles = new List<Particle>();
        bool m_Playing;

        public float startLifetime { get; set; } = 5f;

        public float startSpeed { get; set; } = 5f;

        public float startSize { get; set; } = 1f;

        public Color startColor { get; set; } = Color.white;

        public float startRotation { get; set; }

        public float emissionRate { get; set; } = 10f;

        public int maxParticles { get; set; } = 1000;

        public bool loop { get; set; } = true;

        public float duration { get; set; } = 5f;

        public float time { get; set; }

        public bool isPlaying
        {
            get { return m_Playing; }
        }

        public void Play()
        {
            if (gameObject.activeInHierarchy)
                m_Playing = true;
        }

        /// <summary>
        /// withChildren is ignored here, as it is in the Stop and Clear overloads, so only this
        /// system is touched. In Unity, true also reaches child particle systems.
        /// </summary>
        public void Play(bool withChildren)
        {
            Play();
        }

        public void Stop()
        {
            m_Playing = false;
        }

        public void Stop(bool withChildren)
        {
            Stop();
        }

        public void Clear()
        {
            m_Particles.Clear();
        }

        public void Clear(bool withChildren)
        {
            Clear();
        }

        // Emit: count new particles at the system's origin, moving up at startSpeed, up to maxParticles.
        public void Emit(int count)
        {
            for (int i = 0; i < count && m_Particles.Count < maxParticles; i++)
            {
                Particle p = new Particle();
                p.position = Vector3.zero;
                p.velocity = Vector3.up * startSpeed;
                p.lifetime = startLifetime;
                p.startLifetime = startLifetime;
                p.size = startSize;
                p.rotation = startRotation;
                p.color = startColor;
                m_Particles.Add(p);
            }
        }

        public int GetParticles(Particle[] particles)
        {
            int n = Math.Min(particles.Length, m_Particles.Count);
            for (int i = 0; i < n; i++)
                particles[i] = m_Particles[i];
            return n;
        }

        public void SetParticles(Particle[] particles, int size)
        {
            m_Particles.Clear();
            int n = Math.Min(Math.Min(size, particles.Length), maxParticles);
            for (int i = 0; i < n; i++)
                m_Particles.Add(particles[i]);
        }
    }

    public class Renderer : Component
    {
        Material[] m_Materials = new Material[0];

        public bool enabled { get; set; } = true;

        public bool isVisible
        {
            // Unity makes isVisible true only while some camera renders the object. Here it only
            // reflects enabled and whether the object is active.
            get { return enabled && gameObject != null && gameObject.activeInHierarchy; }
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                if (m_Materials.Length == 0)
                    m_Materials = new Material[1];
                m_Materials[0] = value;
            }
        }

        // material: the renderer's own material (made on first use when it has none).
        public Material material
        {
            // Unity's material getter gives an instanced copy of the shared material on first
            // access. This one returns the shared material itself, so changing it changes
            // sharedMaterial.
            get
            {
                if (sharedMaterial == null)
                    sharedMaterial = new Material();
                return sharedMaterial;
            }
            set { sharedMaterial = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;
    }

    // The camera maps screen pixels (Screen.width x Screen.height, origin bottom-left) to the world
    // through its transform: orthographic (orthographicSize is half the view height) or perspective.
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Object o in FindObjectsOfType(typeof(Camera)))
                {
                    Camera c = (Camera)o;
                    if (!c.enabled)
                        continue;
                    if (c.CompareTag("MainCamera"))
                        return c;
                    if (first == null)
                        first = c;
                }
                // With no enabled camera tagged MainCamera, this falls back to the first enabled
                // camera found. Unity's Camera.main gives null in that case.
                return first;
            }
        }

        public static Camera current
        {
            // Unity gives the camera that is rendering at that moment, and null outside rendering.
            // Here it is always main.
            get { return main; }
        }

        public bool orthographic { get; set; }

        public float orthographicSize { get; set; } = 5f;

        public float fieldOfView { get; set; } = 60f;

        public float depth { get; set; }

        public int cullingMask { get; set; } = -1;

        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;

        public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);

        public RenderTexture targetTexture { get; set; }

        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        public int pixelWidth
        {
            get { return Math.Max(1, (int)(Screen.width * rect.width)); }
        }

        public int pixelHeight
        {
            get { return Math.Max(1, (int)(Screen.height * rect.height)); }
        }

        public float aspect
        {
            get { return (float)pixelWidth / pixelHeight; }
        }

        // Half the view's height at distance z in front of the camera.
        float HalfHeight(float z)
        {
            if (orthographic)
                return orthographicSize;
            return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f) * z;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float nx = (position.x - Screen.width * rect.x) / pixelWidth * 2f - 1f;
            float ny = (position.y - Screen.height * rect.y) / pixelHeight * 2f - 1f;
            float half = HalfHeight(position.z);
            Vector3 local = new Vector3(nx * half * aspect, ny * half, position.z);
            return transform.position + transform.rotation * local;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }

        public Vector3 size { get; set; } = Vector3.one;
    }

    public class Collider2D : Behaviour
    {

        public Vector2 offset { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }
}
