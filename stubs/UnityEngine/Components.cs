// Stand-in for the Unity engine: sprites, cameras, animators, sound and particles as plain state.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A blank placeholder image, one unit square.</summary>
    public class Sprite : Object
    {
        public Bounds bounds { get { return new Bounds(Vector3.zero, Vector3.one); } }
    }

    public class AudioClip : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool enabled = true;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in Engine.FindAll<Camera>())
                {
                    if (camera.enabled && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        string state;

        public void SetBool(string name, bool value)
        {
            // Any parameter name is stored and read back, and an unknown one reads false; Unity
            // only has the controller's parameters and warns that a parameter does not exist.
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            return bools.TryGetValue(name, out value) && value;
        }

        /// <summary>An animator on an inactive object or disabled does not play.</summary>
        public void Play(string stateName)
        {
            if (enabled && gameObject.activeInHierarchy)
            {
                state = stateName;
            }
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        bool playing;

        public bool isPlaying { get { return playing; } }

        public void Play()
        {
            if (!enabled || !gameObject.activeInHierarchy)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            // Playing stays true until Pause, Stop or a disable, even for a clip that does not
            // loop; in Unity, isPlaying turns false when such a clip reaches its end.
            playing = clip != null;
        }

        public void Pause()
        {
            playing = false;
        }
        public void Stop()
        {
            playing = false;
        }

        void OnDisable()
        {
            playing = false;
        }
    }

    public class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
    }

    public class ParticleSystem : Component
    {
        [SerializeField] private Color startColor = Color.white;

        public MainModule main { get { return new MainModule(this); } }

        /// <summary>
        /// Play and Stop do nothing here, so no particles are emitted; in Unity they start and stop
        /// the system's emission.
        /// </summary>
        public void Play()
        {
        }
        public void Stop()
        {
        }

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public MinMaxGradient startColor
            {
                get { return system.startColor; }
                set { system.startColor = value.color; }
            }
        }

        public struct MinMaxGradient
        {
            public Color color;

            public MinMaxGradient(Color color)
            {
                this.color = color;
            }

            public static implicit operator MinMaxGradient(Color color)
            {
                return new MinMaxGradient(color);
            }
        }
    }
}
