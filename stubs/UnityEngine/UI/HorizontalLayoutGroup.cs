// Stand-in for Unity's UnityEngine.UI.HorizontalLayoutGroup. Nothing is laid out.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class HorizontalLayoutGroup : UIBehaviour { }
}
