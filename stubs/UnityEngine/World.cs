// Plain stand-in for Unity's scene world: cameras, physics rays, colliders, renderers, meshes, materials,
// rigid bodies, media and the resource and JSON loaders, written from what the scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// The size is fixed at 1080 by 1920 whatever the display, unlike Unity's Screen, which reports
    /// the real one.
    /// </summary>
    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        /// <summary>
        /// Takes the first enabled, active camera, unlike Unity, which returns the one tagged
        /// MainCamera.
        /// </summary>
        public static Camera main => Engine.components.OfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.activeInHierarchy);

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = (float)Math.Tan(fieldOfView * Math.PI / 360);
            float x = (2 * pos.x / Screen.width - 1) * tan * Screen.width / Screen.height;
            float y = (2 * pos.y / Screen.height - 1) * tan;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, float maxDistance, int layerMask) => Cast(ray, maxDistance, layerMask, out _);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask = ~0) => Cast(ray, maxDistance, layerMask, out hitInfo);
        public static bool Raycast(Vector3 origin, Vector3 direction) => Cast(new Ray(origin, direction), float.MaxValue, ~0, out _);

        // The nearest active collider in the mask whose world bounds the ray enters within the distance.
        static bool Cast(Ray ray, float maxDistance, int layerMask, out RaycastHit hit)
        {
            hit = new RaycastHit();
            float best = maxDistance;
            // Each collider is tested only as its axis-aligned world bounds, so a MeshCollider
            // acts as a box here, unlike Unity, which hits its triangles.
            foreach (var c in Engine.components.OfType<Collider>())
            {
                if (!c.gameObject.activeInHierarchy || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds? b = c.worldBounds;
                if (b.HasValue && b.Value.IntersectRay(ray, out float d, out Vector3 n) && d <= best)
                {
                    best = d;
                    hit = new RaycastHit { collider = c, point = ray.GetPoint(d), normal = n, distance = d };
                }
            }
            return hit.collider != null;
        }
    }

    public abstract class Collider : Component
    {
        internal abstract Bounds? worldBounds { get; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds? worldBounds => new Bounds(Vector3.zero, size).PlacedBy(transform);
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        internal override Bounds? worldBounds => sharedMesh ? sharedMesh.bounds.PlacedBy(transform) : (Bounds?)null;
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }

        public Bounds bounds
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                return filter && filter.sharedMesh ? filter.sharedMesh.bounds.PlacedBy(transform) : new Bounds(transform.position, Vector3.zero);
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        readonly Vector3[] positions = new Vector3[2];
        public bool useWorldSpace { get; set; }
        public Color endColor { get; set; }
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        internal Vector3 GetPosition(int index) => positions[index];
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }

    public class Mesh : Object
    {
        public Bounds bounds { get; set; }
    }

    public class Shader : Object
    {
        static readonly List<Shader> live = new List<Shader>();
        internal static readonly List<string> properties = new List<string>();

        public Shader(string name)
        {
            this.name = name;
            live.Add(this);
        }

        /// <summary>
        /// Finds only shaders built with the constructor in this run, unlike Unity, which looks
        /// through the project's shaders.
        /// </summary>
        public static Shader Find(string name) => live.FirstOrDefault(s => s && s.name == name);

        public static int PropertyToID(string name)
        {
            if (!properties.Contains(name)) properties.Add(name);
            return properties.IndexOf(name);
        }
    }

    public class Material : Object
    {
        internal readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        /// <summary>
        /// The shader argument is ignored, unlike Unity, where the new material takes that shader.
        /// </summary>
        public Material(Shader shader) { }

        public void SetFloat(int nameID, float value) => floats[nameID] = value;
    }

    public enum ForceMode { Acceleration = 5 }

    public class Rigidbody : Component
    {
        public Vector3 angularVelocity { get; set; }
        public float maxAngularVelocity { get; set; } = 7f;

        /// <summary>
        /// The mode is ignored and the velocity changes at once, unlike Unity, which applies the
        /// torque in its physics step.
        /// </summary>
        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            Vector3 w = angularVelocity + transform.rotation * torque * Time.deltaTime;
            angularVelocity = w.magnitude > maxAngularVelocity ? w.normalized * maxAngularVelocity : w;
        }

        internal void Turn(float dt)
        {
            float speed = angularVelocity.magnitude;
            if (speed > 0) transform.rotation = Quaternion.AngleAxis(speed * dt * 180 / Mathf.PI, angularVelocity) * transform.rotation;
        }
    }

    public class Sprite : Object { }

    public class Texture : Object { }

    public class Animator : Behaviour
    {
        // The stand-in keeps the last trigger so that the host can show it.
        public string lastTrigger { get; private set; }
        public void SetTrigger(string name) => lastTrigger = name;
    }

    public class AudioSource : Behaviour
    {
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void Stop() => isPlaying = false;
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        // Reads Resources/<path>.<any extension> beside the program; null when there is no such file.
        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            // Any type but TextAsset gives null here, unlike Unity, which loads textures, sprites
            // and other assets as well.
            if (file == null || typeof(T) != typeof(TextAsset)) return null;
            return (T)(Object)new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    public static class RectTransformUtility
    {
        // Where the ray through the screen point meets the rectangle's plane.
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            Ray ray = cam.ScreenPointToRay(screenPoint);
            Vector3 normal = rect.forward;
            float along = Vector3.Dot(ray.direction, normal);
            worldPoint = Vector3.zero;
            if (Math.Abs(along) < 1e-6f) return false;
            worldPoint = ray.GetPoint(Vector3.Dot(rect.position - ray.origin, normal) / along);
            return true;
        }
    }
}
