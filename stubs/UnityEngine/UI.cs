// Stand-in for Unity's UI components: the text and the fill that the scripts set; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        float fill = 1;

        /// <summary>Kept between 0 and 1.</summary>
        public float fillAmount { get => fill; set => fill = System.Math.Clamp(value, 0, 1); }
    }
}
