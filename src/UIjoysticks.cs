using UnityEngine;
using UnityEngine.EventSystems;

public class UIjoysticks : MonoBehaviour,IDragHandler,IEndDragHandler
{
    /// <summary>
    /// Captured once in Start, so drags are measured from where the parent was at that time.
    /// </summary>
    private Vector2 moveBackPos;
    private float horizontal;
    private float vertical;
    public float Horizontal { get => horizontal;}
    public float Vertical { get => vertical;}

    //控制roc（小球）运动的最大范围（半径），单位：px


    public float maxRadius = 100;

    // Start is called before the first frame update
    void Start()
    {
        //获取可移动UI的父物体的初始位置
        moveBackPos = transform.parent.position;
        Debug.Log("1");
    }

    // Update is called once per frame
    void Update()
    {

        // The axes are the knob's raw local offset, not normalised to -1..1; their size follows
        // maxRadius and the parent's scale.
        horizontal = transform.localPosition.x;
        vertical = transform.localPosition.y;

    }




    /// <summary>
    /// 拖拽事件
    /// </summary>
    /// <param name="eventData"></param>
    public void OnDrag(PointerEventData eventData)
    {
        //这个是root运动范围的计算
        Debug.Log("鼠标拖拽");


        //鼠标的位置-可移动UI父物体的位置
        Vector2 pos = eventData.position-moveBackPos;
        //获取到 pos 的大小（也就是大小）
        float size = Vector3.Magnitude(pos);


        //当 size 小于规定的距离就返回给 distance 如果大于规定的距离就返回 规定的距离
        float distance = Mathf.Clamp(size, 0, maxRadius);
        //UI可移动物体的位置 = 可移动UI父物体的位置 +pos的方向*distance
        transform.position =moveBackPos+pos.normalized*distance;

    }


    /// <summary>
    /// 拖拽结束回调
    /// </summary>
    /// <param name="eventData"></param>
    public void OnEndDrag(PointerEventData eventData)
    {
        Debug.Log("拖拽完成");
        transform.position = moveBackPos;
        // Zeroing the local position recentres the knob on the parent even if the parent has moved
        // since Start.
        transform.localPosition = Vector3.zero;
    }
}
