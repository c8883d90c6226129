// Stand-in for UnityEngine's built-in components (Animator, AudioSource, AudioClip, Rigidbody, colliders,
// Camera, Light, ParticleSystem, SpriteRenderer): they keep their state; no engine simulates or renders it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        internal readonly Dictionary<string, object> m_parameters = new Dictionary<string, object>();
        internal readonly HashSet<string> m_triggers = new HashSet<string>();

        /// <summary>
        /// This stub stores any name, even one the controller does not define, whereas Unity warns
        /// that the parameter does not exist and keeps nothing.
        /// </summary>
        public void SetBool(string name, bool value) { m_parameters[name] = value; }
        // As in Unity, a trigger reads as true until it is reset.
        public bool GetBool(string name) { return m_triggers.Contains(name) || m_parameters.TryGetValue(name, out object v) && v is bool b && b; }
        public void SetInteger(string name, int value) { m_parameters[name] = value; }
        public int GetInteger(string name) { return m_parameters.TryGetValue(name, out object v) && v is int i ? i : 0; }
        public void SetFloat(string name, float value) { m_parameters[name] = value; }
        public float GetFloat(string name) { return m_parameters.TryGetValue(name, out object v) && v is float f ? f : 0f; }
        /// <summary>
        /// Nothing here consumes a trigger, so it stays set until ResetTrigger or Rebind, whereas
        /// in Unity a transition that fires on it clears it.
        /// </summary>
        public void SetTrigger(string name) { m_triggers.Add(name); }
        public void ResetTrigger(string name) { m_triggers.Remove(name); }

        public void Rebind()
        {
            m_parameters.Clear();
            m_triggers.Clear();
        }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }

        internal static AudioClip FromWav(string name, byte[] wav)
        {
            int channels = 1, rate = 44100, bits = 16, dataSize = 0;
            for (int pos = 12; pos + 8 <= wav.Length;)
            {
                string id = System.Text.Encoding.ASCII.GetString(wav, pos, 4);
                int size = BitConverter.ToInt32(wav, pos + 4);
                if (id == "fmt ")
                {
                    channels = BitConverter.ToInt16(wav, pos + 10);
                    rate = BitConverter.ToInt32(wav, pos + 12);
                    bits = BitConverter.ToInt16(wav, pos + 22);
                }
                else if (id == "data") dataSize = size;
                pos += 8 + size + (size & 1);
            }
            return new AudioClip { name = name, length = (float)dataSize / (rate * channels * (bits / 8)) };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public bool mute;
        private double m_playUntil = -1;
        private bool m_paused;
        private double m_remaining;

        public bool isPlaying
        {
            get { return !m_paused && m_playUntil >= 0 && (loop || Engine.Now < m_playUntil - 1e-4); }
        }

        private void Awake()
        {
            if (playOnAwake && clip != null) Play();
        }

        public void Play()
        {
            m_paused = false;
            m_playUntil = Engine.Now + (clip != null ? clip.length : 0f);
        }

        public void PlayOneShot(AudioClip oneShot) { PlayOneShot(oneShot, 1f); }

        /// <summary>
        /// Unity scales the shot's loudness by volumeScale, but this stub ignores it and plays no
        /// sound; only isPlaying is kept true until the later of the clip's end and the shot's end.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot, float volumeScale)
        {
            m_paused = false;
            m_playUntil = Math.Max(isPlaying ? m_playUntil : 0, Engine.Now + oneShot.length);
        }

        public void Stop()
        {
            m_paused = false;
            m_playUntil = -1;
        }

        public void Pause()
        {
            if (!isPlaying) return;
            m_paused = true;
            m_remaining = m_playUntil - Engine.Now;
        }

        public void UnPause()
        {
            if (!m_paused) return;
            m_paused = false;
            m_playUntil = Engine.Now + m_remaining;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public float mass = 1f;

        /// <summary>
        /// Velocity changes at once, as if over one 0.02 s step (a force of 50 on mass 1 adds 1),
        /// and no physics ever moves the body, whereas Unity applies the force in the next physics
        /// step.
        /// </summary>
        public void AddForce(Vector3 force) { velocity += force * 0.02f / mass; }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class CapsuleCollider : Collider
    {
        public float height = 2f;
        public Vector3 center;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public Rect rect = new Rect(0, 0, 1, 1);

        public static Camera main
        {
            get
            {
                foreach (GameObject g in Engine.SceneObjects())
                {
                    if (g.tag != "MainCamera" || !g.activeInHierarchy) continue;
                    Camera c = g.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        private float Aspect { get { return rect.width * Screen.width / (rect.height * Screen.height); } }

        private Vector2 HalfExtent(float depth)
        {
            float h = orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(h * Aspect, h);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 half = HalfExtent(local.z);
            float nx = local.x / half.x, ny = local.y / half.y;
            return new Vector3(
                (rect.x + (nx + 1f) * 0.5f * rect.width) * Screen.width,
                (rect.y + (ny + 1f) * 0.5f * rect.height) * Screen.height,
                local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector2 half = HalfExtent(position.z);
            float nx = (position.x / Screen.width - rect.x) / rect.width * 2f - 1f;
            float ny = (position.y / Screen.height - rect.y) / rect.height * 2f - 1f;
            return transform.position + transform.rotation * new Vector3(nx * half.x, ny * half.y, position.z);
        }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        private bool m_playing;

        public bool isPlaying { get { return m_playing; } }
        /// <summary>
        /// Once played, it stays playing until Stop, whereas in Unity a non-looping system stops by
        /// itself after its duration passes and its particles die.
        /// </summary>
        public void Play() { m_playing = true; }
        public void Stop() { m_playing = false; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }
}

namespace UnityEngine.UI
{
    // The namespace that TextManager names; none of its types are used.
    internal class Graphic { }
}
