// Stand-in for the Unity engine's drawing, sound and camera components (not the engine
// itself): they hold what the scripts set, and nothing is drawn or played.
namespace UnityEngine
{
    /// <summary>
    /// An image asset; every placeholder is one unit square.
    /// </summary>
    public class Sprite : Object
    {
        internal Vector2 size = Vector2.one;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public bool flipY;
        public Vector2 size;

        /// <summary>
        /// The sprite's size times the scale; zero with no sprite.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                Bounds b = new Bounds();
                if (sprite != null)
                    b.size = new Vector3(sprite.size.x * transform.localScale.x, sprite.size.y * transform.localScale.y, 0);
                return b;
            }
        }
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
    }

    public class AudioSource : Component
    {
        public float volume = 1;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }

    /// <summary>
    /// Camera.main is the first camera added to the scene.
    /// </summary>
    public class Camera : Component
    {
        internal static Camera s_main;

        public float orthographicSize = 5;

        public Camera()
        {
            if (s_main == null) s_main = this;
        }

        public static Camera main { get { return s_main; } }
    }

    /// <summary>
    /// The size of a UI element.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
