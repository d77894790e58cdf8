// A stand-in for the Unity engine, not the engine: camera, physics, rendering, sound, effects and assets,
// plain, with no rendering.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// SetPixel and Apply do nothing in this stub, whereas in Unity they write pixels and
        /// upload them to the GPU.
        /// </summary>
        public void SetPixel(int x, int y, Color color) { }
        public void Apply() { }
    }

    public class Material : Object { }

    public class Font : Object { }

    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Renderer : Behaviour
    {
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer { }

    /// <summary>Orthographic, 48 pixels a world unit, its x and y at the screen's centre, looking along +z.</summary>
    public class Camera : Behaviour
    {
        internal const float PixelsPerUnit = 48f;

        /// <summary>
        /// Any enabled camera found by type counts as main here, whereas Unity needs the MainCamera
        /// tag.
        /// </summary>
        public static Camera main { get { return (Camera)FindObjectOfType(typeof(Camera)); } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 eye = transform.position;
            return new Vector3(eye.x + (p.x - Screen.width / 2f) / PixelsPerUnit, eye.y + (p.y - Screen.height / 2f) / PixelsPerUnit, eye.z + p.z);
        }

        internal Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 eye = transform.position;
            return new Vector3((p.x - eye.x) * PixelsPerUnit + Screen.width / 2f, (p.y - eye.y) * PixelsPerUnit + Screen.height / 2f, p.z - eye.z);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)), Vector3.forward);
        }
    }

    public enum ForceMode { Impulse, VelocityChange }

    /// <summary>Unit mass; moves by its velocity and falls under gravity unless kinematic.</summary>
    public class Rigidbody : Component
    {
        private bool kinematic;

        public Vector3 velocity;
        public bool useGravity = true;

        public bool isKinematic
        {
            get { return kinematic; }
            set { kinematic = value; if (value) velocity = Vector3.zero; }
        }

        public void AddForce(Vector3 force, ForceMode mode) { velocity = velocity + force; }

        /// <summary>Pushes the body away from the explosion point, lifted by upwardsModifier, when it lies within radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            Vector3 away = transform.position - (explosionPosition - Vector3.up * upwardsModifier);
            if (explosionRadius <= 0f || away.magnitude <= explosionRadius + upwardsModifier)
                AddForce((away.magnitude > 0f ? away.normalized : Vector3.up) * explosionForce, mode);
        }

        /// <summary>
        /// Torque is ignored in this stub and bodies never rotate, unlike Unity, where it changes
        /// angular velocity.
        /// </summary>
        public void AddTorque(Vector3 torque, ForceMode mode) { }
    }

    public class Collider : Component
    {
        public bool isTrigger;

        /// <summary>
        /// A plain Collider has zero-size bounds at its position in this stub, whereas in Unity the
        /// bounds come from the collider's shape.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            float distance;
            hitInfo = new RaycastHit();
            if (!bounds.IntersectRay(ray, out distance) || distance > maxDistance)
                return false;
            hitInfo = new RaycastHit { collider = this, point = ray.GetPoint(distance), distance = distance };
            return true;
        }
    }

    /// <summary>An axis-aligned box about the object's position (its rotation and scale aside).</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1f, 1f, 1f);

        public override Bounds bounds { get { return new Bounds(transform.position + center, size); } }
    }

    public static class Physics
    {
        private static HashSet<KeyValuePair<Collider, Collider>> inside = new HashSet<KeyValuePair<Collider, Collider>>();

        private static List<Collider> Colliders()
        {
            return Engine.Live().SelectMany(go => go.components.OfType<Collider>()).ToList();
        }

        public static RaycastHit[] RaycastAll(Ray ray)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            RaycastHit hit;
            foreach (Collider collider in Colliders())
                if (collider.Raycast(ray, out hit, float.PositiveInfinity))
                    hits.Add(hit);
            return hits.ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            RaycastHit[] hits = RaycastAll(ray).OrderBy(h => h.distance).ToArray();
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Colliders().Where(c =>
            {
                Vector3 min = c.bounds.min, max = c.bounds.max;
                Vector3 nearest = new Vector3(Math.Max(min.x, Math.Min(position.x, max.x)), Math.Max(min.y, Math.Min(position.y, max.y)), Math.Max(min.z, Math.Min(position.z, max.z)));
                return (nearest - position).magnitude <= radius;
            }).ToArray();
        }

        /// <summary>Moves the bodies one step, then tells each trigger of the colliders that came into it.</summary>
        internal static void Simulate(float deltaTime)
        {
            foreach (Rigidbody body in Engine.Live().SelectMany(go => go.components.OfType<Rigidbody>()).Where(b => !b.isKinematic))
            {
                if (body.useGravity)
                    body.velocity.y -= 9.81f * deltaTime;
                body.transform.position = body.transform.position + body.velocity * deltaTime;
            }
            List<Collider> colliders = Colliders();
            foreach (Collider trigger in colliders.Where(c => c.isTrigger))
                foreach (Collider other in colliders.Where(c => !c.isTrigger))
                {
                    KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(trigger, other);
                    if (!trigger.bounds.Intersects(other.bounds))
                        inside.Remove(pair);
                    else if (inside.Add(pair))
                        foreach (MonoBehaviour behaviour in trigger.gameObject.components.OfType<MonoBehaviour>())
                            Engine.Call(behaviour, "OnTriggerEnter", other);
                }
        }
    }

    /// <summary>Keeps its state; a clip that starts on an unmuted source is reported as music (looping) or sound.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute, loop, playOnAwake;
        public float volume = 1f, panLevel = 1f, pan;
        [NonSerialized] internal bool isPlaying;

        public void Play()
        {
            isPlaying = true;
            if (clip && !mute)
                Engine.Report((loop ? "music " : "sound ") + clip.name);
        }

        /// <summary>
        /// The delay is ignored here and the clip starts at once, while Unity waits that many
        /// samples first.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot && !mute)
                Engine.Report("sound " + oneShot.name);
        }
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;

        /// <summary>
        /// Playing a particle system does nothing here, and emission produces no particles.
        /// </summary>
        public void Play() { }
    }

    /// <summary>Each clip plays for one second of game time, queued ones one after another; while a clip
    /// plays, each of its events whose time passes is sent to the object as a message.</summary>
    public class Animation : Behaviour
    {
        internal const float ClipLength = 1f;
        private Dictionary<string, AnimationClip> named = new Dictionary<string, AnimationClip>();
        [NonSerialized] private List<Playing> clips = new List<Playing>();

        private class Playing
        {
            public string name;
            public float end, sampled = float.NegativeInfinity;
        }

        public bool isPlaying { get { return clips.Any(c => c.end > Time.time); } }

        public void AddClip(AnimationClip clip, string newName) { named[newName] = clip; }

        public void Play() { Play(""); }

        public void Play(string name)
        {
            clips.Clear();
            PlayQueued(name);
        }

        public void PlayQueued(string name)
        {
            float start = clips.Count > 0 ? Math.Max(Time.time, clips.Max(c => c.end)) : Time.time;
            clips.Add(new Playing { name = name, end = start + ClipLength });
        }

        public void Stop() { clips.Clear(); }
        public void Stop(string name) { clips.RemoveAll(c => c.name == name); }

        /// <summary>Sends the events of each clip whose time has passed since the last sample, once a play.</summary>
        internal void Sample()
        {
            foreach (Playing playing in clips.ToList())
            {
                float now = Time.time - (playing.end - ClipLength);
                AnimationClip clip;
                if (named.TryGetValue(playing.name, out clip))
                    foreach (AnimationEvent e in clip.events.Where(e => e.time > playing.sampled && e.time <= now && e.time <= ClipLength))
                        SendMessage(e.functionName, SendMessageOptions.DontRequireReceiver);
                playing.sampled = now;
            }
        }
    }

    public class AnimationEvent
    {
        public string functionName { get; set; }
        public float time { get; set; }
    }

    public class AnimationClip : Object
    {
        internal List<AnimationEvent> events = new List<AnimationEvent>();

        public void AddEvent(AnimationEvent evt) { events.Add(evt); }
    }

    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset;

        /// <summary>The transform's position is in viewport units, the pixel inset is added to it.</summary>
        public bool HitTest(Vector3 screenPosition)
        {
            Vector3 p = transform.position;
            return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height).Contains(screenPosition);
        }
    }

    public class GUIText : Behaviour
    {
        public string text = "";
        public Vector2 pixelOffset;
        public Font font;
        public Material material;
    }
}
