/*
 * Virtual joystick on a ScrollRect that clamps its content to 45% of the width, like
 * PlayerControl. Unlike PlayerControl, output is updated every frame from the content offset
 * divided by the radius, whatever the drag state. As a result, after release output reflects
 * wherever the content is at that moment, and isEndDrag starts false.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
[RequireComponent(typeof(RectTransform))]
public class SkillControl : ScrollRect
{
    float radius;
    public Vector2 output;

    public delegate void SkillControlEndDragNotify();
    public event SkillControlEndDragNotify OnSkillEndDragNotify;


    public bool isEndDrag =false;
    public Vector2 EndDragPos;
    // Use this for initialization
    void Start()
    {
        radius = (transform as RectTransform).sizeDelta.x * 0.45f;
    }

    public override void OnDrag(PointerEventData eventData)
    {
        isEndDrag = false;
        base.OnDrag(eventData);
        var contentPostion = this.content.anchoredPosition;
        if (contentPostion.magnitude > radius)
        {
            contentPostion = contentPostion.normalized * radius;
            SetContentAnchoredPosition(contentPostion);
        }
    }
    public override void OnEndDrag(PointerEventData eventData)
    {
        isEndDrag = true;
        base.OnEndDrag(eventData);
        // Holds the release offset in radius units; content at (45, 0) with radius 90 gives (0.5,
        // 0).
        EndDragPos = content.localPosition / radius;
        if (OnSkillEndDragNotify != null)
            OnSkillEndDragNotify();
    }
    void Update()
    {
        output = content.localPosition/radius;
    }

}
