// Stand-in for Unity's UI components (UnityEngine.UI): the texts and images that the scripts write.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = string.Empty;
        public Color color;
        public TextAnchor alignment;
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color;
    }
}
