// Stand-in for Unity's UnityEngine.EventSystems (UIBehaviour, the base of UI components, and PointerEventData).
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }

        public virtual bool IsActive() => enabled && gameObject.activeInHierarchy;
    }

    // The pointer event a UI component receives (the host passes one when it clicks or presses).
    public class PointerEventData { }
}
