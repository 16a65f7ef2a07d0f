// Stand-in for the Unity engine's UI components (not the engine itself): they hold what the
// scripts and the host set.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = string.Empty;
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public RectTransform rectTransform { get; } = new RectTransform();
    }

    public class InputField : Component
    {
        public string text = string.Empty;
    }

    public class Slider : Component
    {
        public float value;
    }

    public class Scrollbar : Component
    {
        public float value;
    }
}
