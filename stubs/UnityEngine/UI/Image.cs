// Stand-in for Unity's UnityEngine.UI.Image (a UI sprite). Keeps its sprite and fill; nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        float m_FillAmount = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount
        {
            get => m_FillAmount;
            set => m_FillAmount = Mathf.Clamp01(value);
        }
    }
}
