// Stands in for UnityEngine.EventSystems: EventSystem.current and its UI hit test, the pointer event data and handler interfaces.
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        protected virtual void OnEnable() { current = this; }

        public bool IsPointerOverGameObject() => IsPointerOverGameObject(-1);

        // Any pointer id: the point tested is the last touch or mouse point (Input.mousePosition), against the Graphic screen rule.
        public bool IsPointerOverGameObject(int pointerId)
        {
            Vector3 m = Input.mousePosition;
            var p = new Vector2(m.x, m.y);
            foreach (var go in Player.AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var g in go.GetComponents<Graphic>())
                    if (g.enabled && g.raycastTarget && g.Covers(p) && AllGroups(go.transform, c => c.blocksRaycasts)) return true;
            }
            return false;
        }

        // Whether every CanvasGroup from t up allows it.
        internal static bool AllGroups(Transform t, System.Func<CanvasGroup, bool> allows)
        {
            for (; t != null; t = t.parent)
            {
                var g = t.GetComponent<CanvasGroup>();
                if (g != null && !allows(g)) return false;
            }
            return true;
        }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public enum InputButton { Left, Right, Middle }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
        public int pointerId { get; set; } = -1;
        public GameObject pointerPress { get; set; }
        public InputButton button { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
}
