// Stand-in for the Unity engine (not Unity's code): the built-in components the scripts use.
// Nothing is drawn, heard or simulated beyond what the scripts read back.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { }

    public class Font : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Texture mainTexture;

        public Material(string name) { this.name = name; colors["_Color"] = Color.white; }
        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
            colors = new Dictionary<string, Color>(source.colors);
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
        public Color GetColor(string propertyName) { return colors.TryGetValue(propertyName, out Color c) ? c : new Color(0, 0, 0, 0); }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material shared;
        bool ownsInstance;

        public Material sharedMaterial { get { return shared; } set { shared = value; ownsInstance = false; } }

        /// <summary>The renderer's own copy of its material, made on first read, as in Unity.</summary>
        public Material material
        {
            get
            {
                if (!ownsInstance)
                {
                    shared = shared == null ? new Material("Default-Material") : new Material(shared) { name = shared.name + " (Instance)" };
                    ownsInstance = true;
                }
                return shared;
            }
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text = "";
        public float characterSize = 1f;
    }

    /// <summary>No sound is played, and there are no clips: every sound ends as soon as it starts.</summary>
    public class AudioSource : Behaviour
    {
        public bool isPlaying { get { return false; } }
        public void Play() { }
        public void Stop() { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class ParticleEmitter : Component
    {
        public bool emit;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider { }

    public class Collision
    {
        public Collision(GameObject other) { gameObject = other; }
        public GameObject gameObject { get; private set; }
    }

    /// <summary>Moves by its velocity each physics step; forces change the velocity. No collisions, no gravity.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;

        public void AddForce(Vector3 force) { velocity += force / mass * Engine.FrameTime; }

        internal void Integrate(float dt) { transform.position += velocity * dt; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest active object with an enabled Collider whose box (its world position plus or minus
        /// half its scale) the ray crosses within maxDistance.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            Vector3 dir = direction.normalized;
            float best = float.MaxValue;
            foreach (GameObject go in Engine.SceneObjects)
            {
                Collider c = go.GetComponent<Collider>();
                if (c == null || !c.enabled || !go.activeInHierarchy) continue;
                Vector3 half = go.transform.lossyScale * 0.5f, center = go.transform.position;
                float near = 0, far = maxDistance;
                if (!Slab(origin.x, dir.x, center.x - Mathf.Abs(half.x), center.x + Mathf.Abs(half.x), ref near, ref far)) continue;
                if (!Slab(origin.y, dir.y, center.y - Mathf.Abs(half.y), center.y + Mathf.Abs(half.y), ref near, ref far)) continue;
                if (!Slab(origin.z, dir.z, center.z - Mathf.Abs(half.z), center.z + Mathf.Abs(half.z), ref near, ref far)) continue;
                // As in Unity, a ray that starts inside a box does not hit it.
                if (near > 0 && near < best)
                {
                    best = near;
                    hitInfo = new RaycastHit { point = origin + dir * near, collider = c };
                }
            }
            return best != float.MaxValue;
        }

        static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
        {
            if (Mathf.Abs(d) < 1e-8f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
            if (t1 > near) near = t1;
            if (t2 < far) far = t2;
            return near <= far;
        }
    }

    public class Camera : Behaviour
    {
        public float depth;
        public float fieldOfView = 60f;
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0, 0, 1, 1);

        /// <summary>The first enabled camera tagged MainCamera on an active object.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.SceneObjects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        Camera c = go.GetComponent<Camera>();
                        if (c != null && c.enabled) return c;
                    }
                return null;
            }
        }

        public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
        public float aspect { get { Rect p = pixelRect; return p.height == 0 ? 0 : p.width / p.height; } }

        /// <summary>Orthographic projection: pixels from the bottom left, z the depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Rect p = pixelRect;
            return new Vector3(
                p.x + (local.x / (orthographicSize * aspect) + 1) * 0.5f * p.width,
                p.y + (local.y / orthographicSize + 1) * 0.5f * p.height,
                local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect p = pixelRect;
            var local = new Vector3(
                ((position.x - p.x) / p.width * 2 - 1) * orthographicSize * aspect,
                ((position.y - p.y) / p.height * 2 - 1) * orthographicSize,
                position.z);
            return transform.position + transform.rotation * local;
        }
    }
}
