/*
 * Shows a full-screen tinted panel with text, whose color pulses, tied to a named effect id.
 * SetExAni shows the panel for an id, using either explicit values or one of two presets. RemoveEx
 * hides the panel only if that id is still the one shown. Hiding through IsShowPanel also kills
 * the running color tween.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CameraEX : MonoSingletonBase<CameraEX> {
    public GameObject cameraExObj;
    public Text textShow;
    private bool isShowPanel;
    [SerializeField] private string exId;
    [SerializeField] private Color exColor;

    public bool IsShowPanel
    {
        get
        {
            return isShowPanel;
        }
        set
        {
            isShowPanel = value;
            cameraExObj.SetActive(IsShowPanel);
            if(IsShowPanel)
            {
               
            }
            else
            {
                if(tweenerColor!=null)
                tweenerColor.Kill();
            }
        }
    }

    public Color ExColor
    {
        get
        {
            return exColor;
        }
        set
        {
            exColor = value;
            cameraExObj.GetComponent<Image>().color = ExColor;
        }
    }

    public string ExId {
        get {
            return exId;
        }

        set {
            exId = value;
        }
    }

    // Use this for initialization
    void Start()
    {
        IsShowPanel = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }   
    public void SetExAni(Color colorEx,string _exId, string _text)
    {
        // Hiding first kills the previous pulse before a new one starts.
        if (IsShowPanel)
        {
            IsShowPanel = false;
        }
        this.ExId = _exId;
        textShow.text = _text;
        IsShowPanel = true;        
        ExColor = colorEx;


       // The pulse runs to a slightly redder, more transparent color and back every half second.
       // For the first preset, (0.8, 0.7, 0.4, 1) swings to (0.9, 0.7, 0.4, 0.9).
       tweenerColor = cameraExObj.GetComponent<Image>().DOColor((ExColor+new Color(0.1f,0,0,-0.1f)), 0.5f).SetLoops(-1, LoopType.Yoyo);
    }
    Tweener tweenerColor;
    public void SetExAni(cameraExEnum cameraExEnum)
    {
        if(cameraExEnum== cameraExEnum.Mantuoluo)
        {
            string text = "曼陀罗\n 花开叶落 叶出花落\n 花花叶叶 永不相见\n 生生世世 不生不灭\n";
            SetExAni(new Color(0.8f, 0.7f, 0.4f, 1f), "Mantuoluo",text);
        }
        else if(cameraExEnum== cameraExEnum.BianHua)
        {
            string text = "彼岸花开开彼岸，\n花开叶落永不见。\n因果注定一生死，\n三生石上前生缘。\n";
            SetExAni(new Color(0.4f, 0.4f, 0.2f, 1f), "BianHua",text);
        }
    }
    public void RemoveEx(string _exId)
    {
        // Checking the id keeps one source from closing a panel that another source has since
        // replaced.
        if (ExId == _exId)
            IsShowPanel = false;
    }
    public enum cameraExEnum
    {
        Mantuoluo,
        BianHua,
    }
}
