/*
 * Pans and zooms a perspective map camera from keyboard, mouse and touch input. Update acts only
 * while IsCanMove is set, and MiniMap toggles that flag. WASD, mouse drag and one-finger drag move
 * the camera, each gated by CheckMoveLimit, which also eases the camera back when it has left the
 * bounds. The scroll wheel and a two-finger pinch change fieldOfView within minZoom and maxZoom.
 * ShakeSomething shakes any given object, one shake at a time.
 */
using UnityEngine;
using DG.Tweening;

public class MapCamera : MonoSingletonBase<MapCamera> {
    public float cameraMoveSpeed =1;
    public float minZoom = 15;
    public float maxZoom = 90;
    public float ZoomSpeed = 10;
    public float mouseMoveRatio = 100;
    bool IsZoom = false;
    bool isCanMove;
    private float DoubleTouchCurrDis = 0;
    private float DoubleTouchLastDis = 0;
    private Vector3 SingleTouchCurrPos = new Vector3(0, 0, 0);
    private Vector3 SingleTouchBeginPos = new Vector3(0, 0, 0);
    private Vector3 CurrCameraPos;//当前摄像机位置
    /// <summary>
    /// Bounds in the order top y, bottom y, left x, right x. Any array without exactly four entries
    /// blocks all panning.
    /// </summary>
    public float[] moveLimits;
    Tweener tweenerShake;

    public bool IsCanMove
    {
        get
        {
            return isCanMove;
        }

        set
        {
            isCanMove = value;
        }
    }

    // Use this for initialization
    void Start () {
        isCanMove = true;

    }

    // Update is called once per frame
    void Update () {
        if (isCanMove)
        {
            UpdateCameraMove();
            MoveByTouch();
        }
        
    }

    void UpdateCameraMove()
    {
        
        if (Input.GetKey(KeyCode.W) && CheckMoveLimit())
        {
            transform.position += new Vector3(0,cameraMoveSpeed,0) * Time.deltaTime;
        }
        if (Input.GetKey(KeyCode.S) && CheckMoveLimit())
        {
            transform.position -= new Vector3(0, cameraMoveSpeed, 0) * Time.deltaTime;
        }
        if (Input.GetKey(KeyCode.A) && CheckMoveLimit())
        {
            transform.position -= new Vector3(cameraMoveSpeed, 0, 0) * Time.deltaTime;
        }
        if (Input.GetKey(KeyCode.D) && CheckMoveLimit())
        {
            transform.position += new Vector3(cameraMoveSpeed, 0, 0) * Time.deltaTime;
        }

        //摄像机的视角范围，在PC端滑动鼠标，就可以拉伸视角
        if (Input.GetAxis("Mouse ScrollWheel") != 0)
        {
            //滚轮滑动的值
            float fieldOfView = gameObject.GetComponent<Camera>().fieldOfView;
            // Scrolling forward narrows the view. A wheel value of 0.1 with ZoomSpeed 10 lowers
            // fieldOfView by 1.
            fieldOfView += -Input.GetAxis("Mouse ScrollWheel") * ZoomSpeed;
            fieldOfView = Mathf.Clamp(fieldOfView, minZoom, maxZoom); //限制镜头视角范围
            gameObject.GetComponent<Camera>().fieldOfView = fieldOfView;
        }

        //PC端按住鼠标拖动进行摄像机移动
        if (Input.GetMouseButtonDown(0))
        {
            // The drag is measured from this press point and applied to the camera position saved
            // here, rather than added frame by frame.
            SingleTouchBeginPos = Input.mousePosition;
            CurrCameraPos = transform.position;
        }
        if (Input.GetMouseButton(0))
        {
            SingleTouchCurrPos = Input.mousePosition;
            // Subtracting the offset moves the camera against the drag, so the map follows the
            // pointer. Dragging 200 pixels right with mouseMoveRatio 100 places the camera 2 units
            // left of where it started.
            Vector3 dragOffset = (SingleTouchCurrPos - SingleTouchBeginPos) / mouseMoveRatio;
            if (CheckMoveLimit())
            {
                transform.position = CurrCameraPos - dragOffset;
            }
        }
    }
    bool CheckMoveLimit()
    {
        if (moveLimits != null && moveLimits.Length == 4)
        {
            // Only the first broken bound is handled per call, with x checked before y. A 0.5
            // second tween steps the camera one unit back inside, and the move is refused. The
            // check uses the position before the move, so one frame's step can cross a bound
            // before the next call pulls it back.
            if (transform.position.x > moveLimits[3])
            {
                transform.DOMoveX(transform.position.x - 1, 0.5f);
                return false;
            }
            else if (transform.position.x < moveLimits[2])
            {
                transform.DOMoveX(transform.position.x + 1, 0.5f);
                return false;
            }
            else if (transform.position.y > moveLimits[0])
            {
                transform.DOMoveY(transform.position.y - 1, 0.5f);
                return false;
            }
            else if (transform.position.y < moveLimits[1])
            {
                transform.DOMoveY(transform.position.y + 1, 0.5f);
                return false;
            }

            return true;
        }
        return false;
    }
    void MoveByTouch()
    {
        //手机上的实现过程是单指按住屏幕不放，滑动触碰屏幕（不松开手指）就可以获得滑动的方向了，
        //摄像机沿着反方向移动，就可以模拟实现了地图移动效果。  
        if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began)
        {
            Touch touch = Input.GetTouch(0);
            SingleTouchBeginPos = touch.position;
            CurrCameraPos = transform.position;
        }
        if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Moved)
        {
            Touch touch = Input.GetTouch(0);
            SingleTouchCurrPos = touch.position;
            Vector3 dragOffset = (SingleTouchCurrPos - SingleTouchBeginPos) / mouseMoveRatio;
            if (CheckMoveLimit())
            {
                transform.position = CurrCameraPos - dragOffset;
            }
        }
        //手机上地图的缩放实现原理是通过最近两个触摸点的距离的实时变化而及时进行视角缩放，使用的是双指捏屏与放松操作。  
        if (Input.touchCount > 1)
        {
            // 有两个手指头，说明要缩放屏幕  
            if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
            {
                Touch oneTouch = Input.GetTouch(0);
                Touch twoTouch = Input.GetTouch(1);
                // 通过闭合打开双手指对屏幕缩放  
                DoubleTouchCurrDis = Vector2.Distance(oneTouch.position, twoTouch.position);
                float distance = DoubleTouchCurrDis - DoubleTouchLastDis;
                float fieldOfView = gameObject.GetComponent<Camera>().fieldOfView;
                // Each pinch frame changes fieldOfView by exactly one degree, however far the
                // fingers moved. Spreading the fingers zooms in, and closing them zooms out.
                fieldOfView += distance > 0 ? -1 : 1;
                fieldOfView = Mathf.Clamp(fieldOfView, minZoom, maxZoom); //限制镜头视角范围
                gameObject.GetComponent<Camera>().fieldOfView = fieldOfView;
                DoubleTouchLastDis = DoubleTouchCurrDis;
            }
        }
    }

    public void ShakeSomething(GameObject shakeObj,float shakeRange,float shakeTime)
    {
        // A new shake is ignored while the previous one is still playing.
        if (tweenerShake == null || !tweenerShake.IsPlaying())
        {
            tweenerShake = shakeObj.transform.DOShakePosition(shakeTime, new Vector3(shakeRange, shakeRange, 0), 10, 90, false, true);
        }
    }
}
