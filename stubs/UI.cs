// Stand-in for the game engine's UI (not the engine itself): graphics that hold their colour,
// text and alpha; nothing is drawn. See README.md.
namespace UnityEngine.UI
{
    public sealed class CanvasRenderer : Component
    {
        public float alpha = 1;

        public void SetAlpha(float alpha) => this.alpha = alpha;
    }

    [RequireComponent(typeof(CanvasRenderer))]
    public class Graphic : Behaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform => (RectTransform)transform;
        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>();
    }

    public sealed class Image : Graphic { }

    public sealed class Text : Graphic
    {
        public string text;
    }
}
