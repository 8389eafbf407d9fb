// Stand-in for Unity's asset types the scripts touch (Sprite, Texture/Texture2D, Material): blank
// placeholders without pixels. A Material keeps the float and colour properties set on it; it has a
// property once a value was set for it (by the example, standing in for its shader, or by a script).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }

    public class Texture2D : Texture
    {
        static Texture2D black;
        public static Texture2D blackTexture => black ??= new Texture2D { name = "blackTexture" };
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = texture?.name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            floats = new Dictionary<string, float>(source.floats);
            colors = new Dictionary<string, Color>(source.colors);
        }

        public bool HasProperty(string name) => floats.ContainsKey(name) || colors.ContainsKey(name);
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0f;
        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out var v) ? v : default;
    }
}
