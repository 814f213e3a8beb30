/*
 * Turns a ScrollRect into a virtual joystick. Dragging clamps the content to a circle whose radius
 * is 45% of the control's width. While a drag is active, Update publishes the content offset
 * divided by that radius as output, which stays within the unit circle. On release, output drops
 * to zero, EndDragPos keeps the last normalized offset and OnEndDragNotify fires.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
[RequireComponent(typeof(RectTransform))]
public class PlayerControl : ScrollRect
{
    float radius;
    public Vector2 output;


    public delegate void ControlEndDragNotify();
    public event ControlEndDragNotify OnEndDragNotify;

    public Vector2 EndDragPos;
    public bool isEndDrag =true;
    // Use this for initialization
    void Start()
    {
        // For example, a control 200 units wide gives a radius of 90.
        radius = (transform as RectTransform).sizeDelta.x * 0.45f;
    }

    public override void OnDrag(PointerEventData eventData)
    {
        isEndDrag = false;
        base.OnDrag(eventData);        
        var contentPostion = this.content.anchoredPosition;
        if (contentPostion.magnitude > radius)
        {
            // Offsets beyond the radius are pulled back onto the circle with their direction kept;
            // with radius 90, (120, 0) becomes (90, 0).
            contentPostion = contentPostion.normalized * radius;
            SetContentAnchoredPosition(contentPostion);
        }
    }
    public override void OnEndDrag(PointerEventData eventData)
    {
        isEndDrag = true;
        base.OnEndDrag(eventData);
        EndDragPos = content.localPosition / radius;
        if (OnEndDragNotify != null)
            OnEndDragNotify();

    }

    void Update()
    {
        if (isEndDrag)
        {
            output = new Vector2(0, 0);
        }
        else
        {
            output = content.localPosition/radius;
        }
    }
}
