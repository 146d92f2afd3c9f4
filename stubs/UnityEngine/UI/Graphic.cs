// Stand-ins for Unity's UnityEngine.UI.Graphic (base of drawn UI elements) and VertexHelper. Nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        Color m_Color = Color.white;

        public virtual Color color
        {
            get => m_Color;
            set
            {
                if (m_Color.r == value.r && m_Color.g == value.g && m_Color.b == value.b && m_Color.a == value.a) return;
                m_Color = value;
                SetVerticesDirty();
            }
        }

        public virtual void SetMaterialDirty() { }
        public virtual void SetVerticesDirty() { }

        protected virtual void OnPopulateMesh(VertexHelper vh) { vh.Clear(); }
    }

    // Holds no vertices: nothing is drawn.
    public class VertexHelper
    {
        public void Clear() { }
    }
}
