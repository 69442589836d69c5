// Stand-in for the Unity engine's built-in components and assets (renderers, materials, text meshes,
// animations, audio, cameras, colliders, particles). They hold the values that the game sets and reads;
// nothing is drawn or played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { }

    public sealed class Texture2D : Texture { }

    public sealed class Cubemap : Texture { }

    public sealed class Sprite : Object { }

    public sealed class Shader : Object
    {
        /// <summary>
        /// Unity returns null for an unknown shader name; here any name gives a new shader.
        /// </summary>
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            properties = new Dictionary<string, object>(source.properties);
        }

        Material() { }

        public Shader shader { get; set; }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        /// <summary>
        /// HasProperty is true here only after a Set call for that name, while Unity asks whether
        /// the shader declares the property.
        /// </summary>
        public bool HasProperty(string name) { return properties.ContainsKey(name); }
        public void SetFloat(string name, float value) { properties[name] = value; }
        public float GetFloat(string name) { return properties.TryGetValue(name, out object v) ? (float)v : 0f; }
        public void SetColor(string name, Color value) { properties[name] = value; }
        public Color GetColor(string name) { return properties.TryGetValue(name, out object v) ? (Color)v : Color.white; }
        public void SetTexture(string name, Texture value) { properties[name] = value; }
        public void SetVector(string name, Vector4 value) { properties[name] = value; }
        public void SetMatrix(string name, Matrix4x4 value) { properties[name] = value; }
    }

    public sealed class Mesh : Object
    {
        public Bounds bounds { get; set; }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }

    public class Renderer : Component
    {
        Material shared;
        Material instance;

        public bool enabled { get; set; } = true;

        // Reading material gives the renderer its own copy, as in the engine.
        public Material material
        {
            get
            {
                if (instance == null)
                {
                    instance = shared != null ? new Material(shared) : new Material((Shader)null);
                    shared = instance;
                }
                return instance;
            }
            set { instance = shared = value; }
        }

        public Material sharedMaterial
        {
            // Unity gives null when nothing is shared; here the material getter makes and keeps a
            // new material.
            get { return shared ?? material; }
            set { shared = value; instance = null; }
        }
    }

    public class MeshRenderer : Renderer { }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    [RequireComponent(typeof(MeshRenderer))]
    public sealed class TextMesh : Component
    {
        string content;

        public string text
        {
            get { return content; }
            set
            {
                content = value;
                Engine.TextShown(this, value);
            }
        }

        public Color color { get; set; } = Color.white;
    }

    public class Motion : Object { }

    public sealed class AnimationClip : Motion { }

    public sealed class AnimationState
    {
        public float time { get; set; }
        public float normalizedTime { get; set; }
        public float speed { get; set; } = 1f;
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationClip clip { get; set; }
        public bool isPlaying { get; private set; }

        public AnimationState this[string name]
        {
            // Unity gives null for an unknown name; here any name gets an empty state.
            get
            {
                if (!states.TryGetValue(name, out AnimationState state))
                {
                    states[name] = state = new AnimationState();
                }
                return state;
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            // The clip is ignored, unlike Unity, which adds it under newName.
            _ = this[newName];
        }

        /// <summary>
        /// Unity returns false when there is nothing to play and stops when the clip ends; here
        /// both Play overloads always succeed and isPlaying stays true.
        /// </summary>
        public bool Play()
        {
            isPlaying = true;
            return true;
        }

        public bool Play(string animation)
        {
            _ = this[animation];
            isPlaying = true;
            return true;
        }

        /// <summary>
        /// Empty, whereas Unity applies the current states to the object.
        /// </summary>
        public void Sample() { }

        public IEnumerator GetEnumerator()
        {
            return states.Values.GetEnumerator();
        }
    }

    public class RuntimeAnimatorController : Object { }

    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;

        /// <summary>The state that Play last started, and the triggers set since.</summary>
        public string currentState { get; private set; }
        public readonly List<string> triggers = new List<string>();

        public void Play(string stateName) { currentState = stateName; }
        public void SetTrigger(string name) { triggers.Add(name); }
    }

    public sealed class AudioClip : Object { }

    public class AudioBehaviour : Behaviour { }

    public sealed class AudioListener : AudioBehaviour { }

    public sealed class AudioSource : AudioBehaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Unlike Unity, playing never ends by itself; only Pause or Stop clear isPlaying.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void PlayDelayed(float delay) { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 origin { get; }
        public Vector3 direction { get; }
    }

    public sealed class Camera : Behaviour
    {
        public float depth { get; set; }
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        internal float orthographicSize { get; set; } = 5f;

        public Ray ScreenPointToRay(Vector3 position)
        {
            float aspect = (float)Screen.width / Screen.height;
            float x = position.x / Screen.width * 2f - 1f;
            float y = position.y / Screen.height * 2f - 1f;
            Quaternion rot = transform.rotation;
            if (orthographic)
            {
                Vector3 offset = rot * new Vector3(x * orthographicSize * aspect, y * orthographicSize, 0f);
                return new Ray(transform.position + offset, rot * Vector3.forward);
            }
            float half = (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Ray(transform.position, rot * new Vector3(x * half * aspect, y * half, 1f));
        }

        /// <summary>The first active, enabled camera.</summary>
        public static Camera main
        {
            // Unity's Camera.main also needs the MainCamera tag; this stub ignores tags.
            get { return Object.FindObjectOfType<Camera>(); }
        }

        public void CopyFrom(Camera other)
        {
            // Unity copies all camera settings; this stub copies only these four.
            depth = other.depth;
            fieldOfView = other.fieldOfView;
            transform.position = other.transform.position;
            transform.rotation = other.transform.rotation;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        internal bool isTrigger { get; set; }
    }

    public sealed class BoxCollider : Collider
    {
        internal Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        internal int particleCount { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Emit(int count) { particleCount += count; }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
    }

    public class Physics
    {
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        internal static void Reset()
        {
            touching = new HashSet<(BoxCollider, BoxCollider)>();
        }

        static (Vector3 min, Vector3 max) WorldBox(BoxCollider box)
        {
            Vector3 c = box.transform.TransformPoint(box.center);
            Vector3 s = Vector3.Scale(box.size, box.transform.lossyScale) * 0.5f;
            s = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
            return (c - s, c + s);
        }

        // The trigger messages: OnTriggerEnter/OnTriggerExit when a trigger box and another box start or stop overlapping.
        internal static void Step()
        {
            // Unity sends trigger messages only when one of the pair has a Rigidbody; this stub
            // needs none.
            var boxes = Engine.ActiveComponents<BoxCollider>().Where(b => b.enabled).ToList();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    var (amin, amax) = WorldBox(a);
                    var (bmin, bmax) = WorldBox(b);
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject
                        && amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z)
                    {
                        now.Add((a, b));
                        if (!touching.Contains((a, b)) && !touching.Contains((b, a)))
                        {
                            Engine.SendToObject(a.gameObject, "OnTriggerEnter", b);
                            Engine.SendToObject(b.gameObject, "OnTriggerEnter", a);
                        }
                    }
                }
            }
            foreach (var (a, b) in touching.Where(p => !now.Contains(p) && !now.Contains((p.Item2, p.Item1))).ToList())
            {
                Engine.SendToObject(a.gameObject, "OnTriggerExit", b);
                Engine.SendToObject(b.gameObject, "OnTriggerExit", a);
            }
            touching = now;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, -1);
        }

        /// <summary>Casts against the enabled box colliders of active objects, as axis-aligned boxes.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            // layerMask is ignored, unlike Unity, and a box that contains the origin is hit at
            // distance 0, which Unity does not report.
            hitInfo = default(RaycastHit);
            Vector3 dir = direction.normalized;
            float best = maxDistance;
            foreach (BoxCollider box in Engine.ActiveComponents<BoxCollider>())
            {
                if (!box.enabled)
                {
                    continue;
                }
                var (min, max) = WorldBox(box);
                float near = 0f, far = best;
                if (Slab(origin.x, dir.x, min.x, max.x, ref near, ref far)
                    && Slab(origin.y, dir.y, min.y, max.y, ref near, ref far)
                    && Slab(origin.z, dir.z, min.z, max.z, ref near, ref far))
                {
                    best = near;
                    hitInfo = new RaycastHit { collider = box, distance = near };
                }
            }
            return hitInfo.collider != null;
        }

        static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
        {
            if (Mathf.Abs(d) < 1E-06f)
            {
                return o >= min && o <= max;
            }
            float t1 = (min - o) / d, t2 = (max - o) / d;
            near = Mathf.Max(near, Mathf.Min(t1, t2));
            far = Mathf.Min(far, Mathf.Max(t1, t2));
            return near <= far;
        }
    }
}
