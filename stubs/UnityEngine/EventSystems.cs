// Stand-in for the engine, written for this project: not the real engine. Pointer handler
// interfaces and an event system whose raycast answers with what the host says is under the pointer.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class PointerEventData
    {
        public enum InputButton { Left = 0 }

        public PointerEventData(EventSystem eventSystem) { }

        public GameObject pointerDrag { get; set; }
        public InputButton button { get; set; }
        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class EventSystem : MonoBehaviour
    {
        /// <summary>The event system most recently enabled.</summary>
        public static EventSystem current { get; set; }

        public void SetSelectedGameObject(GameObject selected) { }

        /// <summary>Adds Engine.PointerOver when it is set and active in the hierarchy.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            GameObject over = Engine.PointerOver;
            if (over != null && over.activeInHierarchy)
                raycastResults.Add(new RaycastResult { gameObject = over });
        }

        private void OnEnable() => current = this;
        private void OnDisable() { if (current == this) current = null; }
    }
}
