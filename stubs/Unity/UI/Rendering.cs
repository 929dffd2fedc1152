// Stand-in for Unity's drawing types (UnityEngine): Renderer, SpriteRenderer, LineRenderer, Material,
// MaterialPropertyBlock, Shader, Sprite, Texture, Texture2D and Camera. Nothing is drawn; they keep the
// values the game sets so they can be read back.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, int> Ids = new Dictionary<string, int>();
        private static readonly Dictionary<string, Shader> Shaders = new Dictionary<string, Shader>();

        private Shader()
        {
        }

        // One id per property name, handed out in order of first use.
        public static int PropertyToID(string name)
        {
            int id;
            if (!Ids.TryGetValue(name, out id))
            {
                id = Ids.Count + 1;
                Ids.Add(name, id);
            }
            return id;
        }

        /// <summary>
        /// Any name gives a shader here, made and cached on first request, unlike Unity, where
        /// Shader.Find returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader shader;
            if (!Shaders.TryGetValue(name, out shader))
            {
                shader = new Shader();
                shader.name = name;
                Shaders.Add(name, shader);
            }
            return shader;
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }

        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    // The host makes sprites with the constructor and sets their bounds.
    public sealed class Sprite : Object
    {
        /// <summary>
        /// Unity's Sprite.bounds is read-only; the setter exists only in this stub.
        /// </summary>
        public Bounds bounds { get; set; }
    }

    public class Material : Object
    {
        private static readonly int ColorId = Shader.PropertyToID("_Color");
        private readonly Dictionary<int, Color> _colors;
        private readonly Dictionary<int, Vector2> _textureScales;

        public Material(Shader shader)
        {
            this.shader = shader;
            _colors = new Dictionary<int, Color>();
            _textureScales = new Dictionary<int, Vector2>();
        }

        public Material(Material source)
        {
            shader = source.shader;
            _colors = new Dictionary<int, Color>(source._colors);
            _textureScales = new Dictionary<int, Vector2>(source._textureScales);
        }

        public Shader shader { get; set; }

        public Color color
        {
            get { return GetColor(ColorId); }
            set { SetColor(ColorId, value); }
        }

        public void SetColor(int nameID, Color value)
        {
            _colors[nameID] = value;
        }

        public void SetColor(string name, Color value)
        {
            SetColor(Shader.PropertyToID(name), value);
        }

        public Color GetColor(int nameID)
        {
            Color value;
            _colors.TryGetValue(nameID, out value);
            return value;
        }

        public Color GetColor(string name)
        {
            return GetColor(Shader.PropertyToID(name));
        }

        public void SetTextureScale(string name, Vector2 value)
        {
            _textureScales[Shader.PropertyToID(name)] = value;
        }

    }

    public sealed class MaterialPropertyBlock
    {
        internal readonly Dictionary<int, object> Values = new Dictionary<int, object>();

        public void Clear()
        {
            Values.Clear();
        }

        public void SetColor(int nameID, Color value)
        {
            Values[nameID] = value;
        }

        public Color GetColor(int nameID)
        {
            object value;
            return Values.TryGetValue(nameID, out value) && value is Color ? (Color)value : default(Color);
        }

        public void SetTexture(string name, Texture value)
        {
            Values[Shader.PropertyToID(name)] = value;
        }

        public Texture GetTexture(string name)
        {
            object value;
            Values.TryGetValue(Shader.PropertyToID(name), out value);
            return value as Texture;
        }
    }

    public class Renderer : Component
    {
        private readonly MaterialPropertyBlock _block = new MaterialPropertyBlock();
        [SerializeField]
        private Material _material;
        private bool _ownMaterial;

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get { return _material; }
            set
            {
                _material = value;
                _ownMaterial = false;
            }
        }

        // As in Unity, reading material gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (!_ownMaterial)
                {
                    _material = _material == null ? new Material((Shader)null) : new Material(_material);
                    _ownMaterial = true;
                }
                return _material;
            }
            set
            {
                _material = value;
                _ownMaterial = true;
            }
        }

        public void GetPropertyBlock(MaterialPropertyBlock properties)
        {
            properties.Clear();
            foreach (KeyValuePair<int, object> pair in _block.Values)
            {
                properties.Values[pair.Key] = pair.Value;
            }
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            _block.Clear();
            if (properties == null)
            {
                return;
            }
            foreach (KeyValuePair<int, object> pair in properties.Values)
            {
                _block.Values[pair.Key] = pair.Value;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;
    }

    public class LineRenderer : Renderer
    {
        [SerializeField]
        private Vector3[] _positions = { new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 1f) };
        [SerializeField]
        private Gradient _colorGradient = new Gradient();
        [SerializeField]
        private AnimationCurve _widthCurve = new AnimationCurve(new Keyframe(0f, 1f));

        public float widthMultiplier { get; set; } = 1f;

        // Resizing keeps the existing points; new ones start at zero.
        public int positionCount
        {
            get { return _positions.Length; }
            set { System.Array.Resize(ref _positions, value); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            _positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return _positions[index];
        }

        public void SetPositions(Vector3[] positions)
        {
            System.Array.Copy(positions, _positions, System.Math.Min(positions.Length, _positions.Length));
        }

        public AnimationCurve widthCurve
        {
            get { return new AnimationCurve(_widthCurve.keys); }
            set { _widthCurve = new AnimationCurve(value.keys); }
        }

        public Gradient colorGradient
        {
            get { return Copy(_colorGradient); }
            set { _colorGradient = Copy(value); }
        }

        // The start and end colours are the ends of the colour gradient; setting one makes a
        // two-key gradient between them.
        public Color startColor
        {
            get { return _colorGradient.Evaluate(0f); }
            set { SetEnds(value, endColor); }
        }

        public Color endColor
        {
            get { return _colorGradient.Evaluate(1f); }
            set { SetEnds(startColor, value); }
        }

        private void SetEnds(Color start, Color end)
        {
            _colorGradient.SetKeys(
                new[] { new GradientColorKey(start, 0f), new GradientColorKey(end, 1f) },
                new[] { new GradientAlphaKey(start.a, 0f), new GradientAlphaKey(end.a, 1f) });
        }

        private static Gradient Copy(Gradient gradient)
        {
            Gradient copy = new Gradient();
            copy.SetKeys(gradient.colorKeys, gradient.alphaKeys);
            return copy;
        }
    }

    public class Camera : Behaviour
    {
        private static readonly List<Camera> All = new List<Camera>();

        public Camera()
        {
            All.Add(this);
        }

        // The first enabled camera on an active scene object.
        public static Camera main
        {
            // The MainCamera tag is not checked here, unlike Unity, where main is the first
            // enabled camera tagged MainCamera; in this stub the first qualifying camera
            // constructed wins.
            get
            {
                All.RemoveAll(c => c == null);
                foreach (Camera camera in All)
                {
                    if (camera.enabled && camera.gameObject.activeInHierarchy && camera.gameObject.scene.IsValid())
                    {
                        return camera;
                    }
                }
                return null;
            }
        }
    }
}
