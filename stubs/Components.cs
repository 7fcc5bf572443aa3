// Stand-in for the Unity engine's built-in components (UnityEngine, UnityEngine.UI): transforms,
// box colliders and rigidbodies with contact messages, cameras, renderers, materials, UI images,
// sound that only counts as playing, and animators that play a clip's events. No drawing or audio.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component
    {
        Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>Changing the parent keeps the world position and rotation.</summary>
        public Transform parent
        {
            get => m_Parent;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                m_Parent?.children.Remove(this);
                m_Parent = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Transform root => m_Parent == null ? this : m_Parent.root;
        public Vector3 lossyScale => m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale);

        public Vector3 position
        {
            get => m_Parent == null ? localPosition : m_Parent.position + m_Parent.rotation * Vector3.Scale(m_Parent.lossyScale, localPosition);
            set => localPosition = m_Parent == null ? value : Vector3.Scale(Inverse(m_Parent.lossyScale), Quaternion.Inverse(m_Parent.rotation) * (value - m_Parent.position));
        }

        public Quaternion rotation
        {
            get => m_Parent == null ? localRotation : m_Parent.rotation * localRotation;
            set => localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;

        static Vector3 Inverse(Vector3 s) => new Vector3(1 / s.x, 1 / s.y, 1 / s.z);

        public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            if (relativeTo == Space.Self) localRotation = localRotation * Quaternion.Euler(eulers);
            else rotation = Quaternion.Euler(eulers) * rotation;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void Translate(Vector3 translation, Space relativeTo) => position += relativeTo == Space.World ? translation : rotation * translation;

        public Transform FindChild(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public int pixelWidth = 1920, pixelHeight = 1080;

        /// <summary>The camera of the first active object tagged MainCamera.</summary>
        public static Camera main =>
            Engine.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        /// <summary>A screen point in pixels at depth z in front of the camera, in perspective.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float h = p.z * MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2), w = h * pixelWidth / pixelHeight;
            return transform.position + transform.rotation * new Vector3((p.x / pixelWidth * 2 - 1) * w, (p.y / pixelHeight * 2 - 1) * h, p.z);
        }
    }

    public class Texture : Object { }

    public class Sprite : Object
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Material : Object
    {
        public Color color = Color.white;
        readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();

        public Material() { }

        public Material(Material source)
        {
            if (source == null) return;
            name = source.name;
            color = source.color;
            m_Textures = new Dictionary<string, Texture>(source.m_Textures);
            m_Offsets = new Dictionary<string, Vector2>(source.m_Offsets);
        }

        public bool SetPass(int pass) => true;
        public void SetTexture(string name, Texture value) => m_Textures[name] = value;
        public Texture GetTexture(string name) => m_Textures.GetValueOrDefault(name);
        public void SetTextureOffset(string name, Vector2 value) => m_Offsets[name] = value;
        public Vector2 GetTextureOffset(string name) => m_Offsets.GetValueOrDefault(name);
    }

    public class Renderer : Component
    {
        [SerializeField] Material m_Material;
        bool m_Own;
        public bool enabled = true;

        public Material sharedMaterial { get => m_Material; set => m_Material = value; }

        /// <summary>This renderer's own copy of its material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (!m_Own) m_Material = new Material(m_Material);
                m_Own = true;
                return m_Material;
            }
            set { m_Material = value; m_Own = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Bounds bounds => new Bounds(transform.position, Vector3.Scale(new Vector3(sprite.size.x, sprite.size.y), transform.lossyScale));
    }

    public static class GL
    {
        public const int QUADS = 7;
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
        public static void Color(Color c) { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Vertex3(float x, float y, float z) { }
    }

    public static class GUI
    {
        internal static string clicked;
        internal static readonly List<string> drawn = new List<string>();

        /// <summary>The host clicks the button with this text in the next frame.</summary>
        public static void Click(string text) => clicked = text;

        public static bool Button(Rect position, string text)
        {
            drawn.Add(text);
            return text == clicked;
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    /// <summary>A box: centre and size, scaled by its object; rotation is not applied.</summary>
    public class Collider : Component
    {
        public Vector3 center, size = Vector3.one;
        public bool isTrigger;

        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                s = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
                return new Bounds(transform.position + Vector3.Scale(center, s), Vector3.Scale(size, s));
            }
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            Bounds b = bounds;
            float near = 0, far = maxDistance;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i], min = b.min[i], max = b.max[i];
                if (Math.Abs(d) < 1e-6f)
                {
                    if (o < min || o > max) return false;
                    continue;
                }
                float t1 = (min - o) / d, t2 = (max - o) / d;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far) return false;
            }
            return true;
        }

        internal bool Overlaps(Collider other)
        {
            Bounds a = bounds, b = other.bounds;
            for (int i = 0; i < 3; i++)
                if (a.min[i] >= b.max[i] || a.max[i] <= b.min[i]) return false;
            return true;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        Vector3? m_Move;

        public void MovePosition(Vector3 position) => m_Move = position;

        internal void Step()
        {
            if (m_Move.HasValue) transform.position = m_Move.Value;
            m_Move = null;
            transform.position += velocity * Time.deltaTime;
        }
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    /// <summary>Each frame: moves rigidbodies, then sends the messages of contacts that began or ended.</summary>
    internal static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Step()
        {
            Component[] live = Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps).ToArray();
            foreach (Rigidbody r in live.OfType<Rigidbody>()) r.Step();
            Collider[] all = live.OfType<Collider>().ToArray();
            touching.RemoveWhere(p => !all.Contains(p.Item1) || !all.Contains(p.Item2));
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (a.gameObject == b.gameObject) continue;
                    bool now = (a.GetComponent<Rigidbody>() != null || b.GetComponent<Rigidbody>() != null) && a.Overlaps(b);
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (now == touching.Contains((a, b))) continue;
                    if (now) touching.Add((a, b)); else touching.Remove((a, b));
                    if (trigger && now)
                    {
                        a.gameObject.SendMessage("OnTriggerEnter", b);
                        b.gameObject.SendMessage("OnTriggerEnter", a);
                    }
                    else if (!trigger)
                    {
                        string message = now ? "OnCollisionEnter" : "OnCollisionExit";
                        a.gameObject.SendMessage(message, new Collision { gameObject = b.gameObject });
                        b.gameObject.SendMessage(message, new Collision { gameObject = a.gameObject });
                    }
                }
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        float m_Start = float.NegativeInfinity;
        internal int plays;

        public void Play()
        {
            m_Start = Time.time;
            plays++;
        }

        /// <summary>The clip counts as playing for its length after Play.</summary>
        public bool isPlaying => clip != null && Time.time - m_Start < clip.length;
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public int intParameter;
    }

    public class AnimationClip : Object
    {
        public float length;
        public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
        public void AddEvent(AnimationEvent e) => events = [.. events, e];
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        /// <summary>The looping clip that this animator plays, set by the host.</summary>
        public AnimationClip clip;
        float m_Time;
        readonly Dictionary<string, bool> m_Parameters = new Dictionary<string, bool>();

        public void SetTrigger(string name) => m_Parameters[name] = true;
        public void SetBool(string name, bool value) => m_Parameters[name] = value;
        public bool GetBool(string name) => m_Parameters.GetValueOrDefault(name);

        /// <summary>Plays the clip on by one frame, sending each event whose time it passes.</summary>
        internal void Advance()
        {
            if (clip == null || clip.length <= 0) return;
            float from = m_Time, to = m_Time += Time.deltaTime * speed;
            foreach (AnimationEvent e in clip.events)
                for (float loop = MathF.Floor(from / clip.length) * clip.length; loop <= to; loop += clip.length)
                    if (from < loop + e.time && loop + e.time <= to) gameObject.SendMessage(e.functionName, e.intParameter);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite, overrideSprite;
        public float fillAmount = 1;
    }

    public class Text : Behaviour
    {
        public string text;
    }
}
