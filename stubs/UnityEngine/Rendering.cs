// Stand-in for Unity's rendering, camera and physics components (not Unity itself): nothing is
// drawn or simulated; each component only holds the values the scripts set and read.
namespace UnityEngine
{
    public class Material
    {
        public Color color = Color.white;
        public Vector2 mainTextureOffset;

        public Material()
        {
        }

        public Material(Material source)
        {
            color = source.color;
            mainTextureOffset = source.mainTextureOffset;
        }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial = new Material();
        private Material instance;

        /// <summary>The renderer's own copy of its material, made on first use.</summary>
        public Material material => instance ?? (instance = new Material(sharedMaterial));
    }

    /// <summary>Placeholder art: a sprite is only its bounds around its centre.</summary>
    public class Sprite : Object
    {
        public Sprite(float width, float height)
        {
            bounds = new Bounds(Vector3.zero, new Vector3(width, height, 0f));
        }

        public Bounds bounds { get; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    public class Camera : Component
    {
        public float orthographicSize = 5f;
        public float aspect = Screen.width / (float)Screen.height;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class Animator : Component
    {
    }

    public class Rigidbody2D : Component
    {
    }

    public class Collider2D : Component
    {
    }

    public class Collision2D
    {
        public GameObject gameObject { get; }
    }
}
