// Stand-in for the Unity components the game uses: Camera, Light, sound (a "sound: NAME" line
// for what a player would hear), Animation, Animator, ParticleSystem, SpriteRenderer, plain
// sphere physics (Collider, Rigidbody, Physics) and NavMeshAgent. Written from the game's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main
        {
            get
            {
                foreach (var go in Engine.active.objects)
                {
                    var cam = go.tag == "MainCamera" && go.activeInHierarchy ? go.GetComponent<Camera>() : null;
                    if (cam != null && cam.enabled)
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        float HalfHeight { get { return (float)Math.Tan(fieldOfView * Math.PI / 360.0); } }
        float Aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>
        /// x and y from 0 to 1 across the view, z the distance in front (negative behind).
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(0.5f + local.x / (local.z * HalfHeight * Aspect) / 2f, 0.5f + local.y / (local.z * HalfHeight) / 2f, local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float z = position.z;
            var local = new Vector3((position.x / Screen.width - 0.5f) * 2f * z * HalfHeight * Aspect, (position.y / Screen.height - 0.5f) * 2f * z * HalfHeight, z);
            return transform.position + transform.rotation * local;
        }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool receiveShadows = true;
        public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
    }

    public class AudioClip : Object
    {
    }

    public enum AudioRolloffMode
    {
        Logarithmic,
        Linear,
        Custom,
    }

    public class AudioSource : Behaviour
    {
        public bool loop;
        public AudioRolloffMode rolloffMode;
        public float spatialBlend = 1f;
        public AudioClip clip;
        public float volume = 1f;

        public void Play()
        {
            Debug.Log("sound: " + clip.name);
        }

        /// <summary>
        /// volumeScale is ignored here, while Unity scales the clip's loudness by it.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            Debug.Log("sound: " + clip.name);
        }

        /// <summary>
        /// position and volume are ignored here, where Unity plays the clip at that point and
        /// volume.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
        {
            Debug.Log("sound: " + clip.name);
        }
    }

    /// <summary>
    /// Plays for length seconds of game time each time its object is activated.
    /// </summary>
    public class Animation : Behaviour
    {
        public float length = 1f;
        [NonSerialized] float end;

        public bool isPlaying { get { return Time.time < end; } }

        void OnEnable()
        {
            end = Time.time + length;
        }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] internal Dictionary<string, float> floats = new Dictionary<string, float>();
        [NonSerialized] internal string state;

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        /// <summary>
        /// Only the state name is recorded and nothing animates, whereas Unity's Animator switches
        /// to and plays that state.
        /// </summary>
        public void Play(string stateName)
        {
            state = stateName;
        }
    }

    public class ParticleSystem : Component
    {
        float size = 1f;
        Color color = Color.white;
        bool emitting = true;

        public MainModule main { get { return new MainModule { system = this }; } }
        public EmissionModule emission { get { return new EmissionModule { system = this }; } }

        /// <summary>
        /// An empty body: nothing starts here, unlike Unity's ParticleSystem.Play, which starts the
        /// system emitting.
        /// </summary>
        public void Play()
        {
        }

        public struct MainModule
        {
            internal ParticleSystem system;
            public float startSize { get { return system.size; } set { system.size = value; } }
            public Color startColor { get { return system.color; } set { system.color = value; } }
        }

        public struct EmissionModule
        {
            internal ParticleSystem system;
            public bool enabled { get { return system.emitting; } set { system.emitting = value; } }
        }
    }

    /// <summary>
    /// Every collider is a sphere: radius times the largest scale of its object (the start sets
    /// it for the other shapes).
    /// </summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public float radius = 0.5f;

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        internal bool Touches(Vector3 center, float otherRadius)
        {
            return Vector3.Distance(transform.position, center) <= WorldRadius + otherRadius;
        }

        internal GameObject RigidbodyObject
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    if (t.GetComponent<Rigidbody>() != null)
                    {
                        return t.gameObject;
                    }
                }
                return null;
            }
        }
    }

    public class SphereCollider : Collider
    {
    }

    public class MeshCollider : Collider
    {
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;

        /// <summary>
        /// An empty body: the body gets no push here, while Unity pushes it away from
        /// explosionPosition.
        /// </summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
        }
    }

    public static class Physics
    {
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Engine.LiveColliders().FindAll(c => c.Touches(position, radius)).ToArray();
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off,
        On,
    }
}

namespace UnityEngine.AI
{
    /// <summary>
    /// Walks its object straight to the destination at speed units a second, on the ground (at its
    /// own height), facing the way it walks; Engine moves it each frame.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        [NonSerialized] internal Vector3? destination;

        /// <summary>
        /// Always accepts the target here; Unity's version returns false when no path can be
        /// requested, as when the agent is not on a NavMesh.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        void OnDisable()
        {
            destination = null;
        }

        internal void Walk()
        {
            Vector3 way = destination.Value - transform.position;
            way.y = 0f;
            float step = speed * Time.deltaTime;
            if (way.magnitude <= step)
            {
                transform.position += way;
                destination = null;
                return;
            }
            transform.position += way.normalized * step;
            transform.rotation = Quaternion.Euler(0, (float)(Math.Atan2(way.x, way.z) * 180.0 / Math.PI), 0);
        }
    }
}
