/*
 * Tells the card being dragged which zone it is over. Entering sets its destinationTransform to
 * this zone, and leaving resets it to the card's origin.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DropZone : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public ZoneType zoneType;
    public void OnPointerEnter(PointerEventData eventData)
    {
        // Pointer movement with nothing being dragged is ignored.
        if (eventData.pointerDrag == null)
        {
            return;
        }

        Draggable d = eventData.pointerDrag.GetComponent<Draggable>();
        if (d != null)
        {
            d.destinationTransform = transform;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (eventData.pointerDrag == null)
        {
            return;
        }

        Draggable d = eventData.pointerDrag.GetComponent<Draggable>();
        if (d != null)
        {
            d.destinationTransform = d.originTransform;
        }
    }
}
