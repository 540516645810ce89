// Stand-in for Unity's UI components (UnityEngine.UI): inert holders of the text, colours and values set on them.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public sealed class Text : Graphic
    {
        public string text = string.Empty;
    }

    public sealed class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public sealed class Slider : Behaviour
    {
        public float value;
    }

    public class Shadow : Behaviour
    {
        public Color effectColor = Color.black;
    }
}
