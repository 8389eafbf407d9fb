// Stand-in for Unity's rendering, particle, camera, canvas and physics components: inert parts that keep
// their state. Nothing is drawn, no particle is emitted and there is no physics (collisions never happen).
// Renderer.materials gives the renderer its own copies of its shared materials on first use, as Unity does.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        /// <summary>The materials as assigned (shared with the prefab and its clones); a blank one by default.</summary>
        public Material[] sharedMaterials = { new Material { name = "Default-Material" } };
        [System.NonSerialized] Material[] own;

        public Material[] materials
        {
            get => (Material[])(own ??= sharedMaterials.Select(m => m == null ? null : new Material(m)).ToArray()).Clone();
            set => own = (Material[])value.Clone();
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    /// <summary>Sorting layer names by id: the project's layers (Default is 0); the example may add more.</summary>
    public struct SortingLayer
    {
        public static readonly Dictionary<int, string> layers = new Dictionary<int, string> { { 0, "Default" } };
        public static string IDToName(int id) => layers.TryGetValue(id, out var n) ? n : "<unknown layer>";
    }

    public class ParticleSystem : Component
    {
        [System.NonSerialized] bool playing;
        public bool isPlaying => playing && gameObject.activeInHierarchy;
        public void Play() => playing = true;
        public void Stop() => playing = false;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f;

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
    }

    public class Canvas : Behaviour { }

    public class CanvasRenderer : Component
    {
        public bool cull;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts = new ContactPoint[0];
    }

    /// <summary>Editor drawing: nothing is drawn.</summary>
    public static class Gizmos
    {
        public static Color color;
        public static Matrix4x4 matrix;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawFrustum(Vector3 center, float fov, float maxRange, float minRange, float aspect) { }
    }
}
