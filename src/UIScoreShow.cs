/*
 * Shows the player's hearts, stars and armour on the HUD and keeps their counts. Start writes the
 * initial numbers and subscribes to the player's heart and star changes and to star spending from
 * checkRuneControl. Each change goes through the HeartNum or StarNum setter, which updates the
 * text and plays a short pulse. The armour setters redraw the bar immediately. Running out of
 * hearts raises OnNoHeartNotify for any listeners.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 分数等信息展示
/// </summary>
public class UIScoreShow : MonoSingletonBase<UIScoreShow>
{
    /// <summary>
    /// 玩家无生命时通知
    /// </summary>
    public delegate void PlayerNoHeartNotify();
    /// <summary>
    /// Raised after a heart change leaves the count at zero or below, and again on every later
    /// change while it stays there.
    /// </summary>
    public event PlayerNoHeartNotify OnNoHeartNotify;

    public Text HeartText;

    public Text StartText;

    public StarManage starManage;

    public GameObject armorPanelObj;
    public Image armorBar;
    public Text armorValueText;

    private Tweener heartTweeners;

    private Tweener starTweeners;
    /// <summary>
    /// 当前星星数量
    /// </summary>
    [SerializeField]
    private int starNum;
    /// <summary>
    /// 装甲最大值
    /// </summary>
    private float maxArmorValue;
    /// <summary>
    /// 装甲当前值
    /// </summary>
    private float currArmorValue;
    /// <summary>
    /// 生命数量
    /// </summary>
    private int heartNum = 3;
    public int HeartNum
    {
        get
        {
            return heartNum;
        }

        set
        {
            heartNum = value;
            HeartText.text = heartNum.ToString();
            if (heartTweeners==null||!heartTweeners.IsPlaying())
            {
                // Scales to 0.7 and turns red, each yoyoed twice over 0.15 s, so a pulse lasts 0.3
                // s. The field ends up holding the colour tween, which is the one the IsPlaying
                // test checks. Changes made during a pulse update the text without starting
                // another pulse.
                heartTweeners = HeartText.rectTransform.DOScale(0.7f, 0.15f).SetLoops(2, LoopType.Yoyo);
                heartTweeners = HeartText.DOColor(Color.red, 0.15f).SetLoops(2, LoopType.Yoyo);
            }
        }
    }

    public int StarNum
    {
        get
        {
            return starNum;
        }

        set
        {
            starNum = value;
            StartText.text = starNum.ToString();
            if (starTweeners == null || !starTweeners.IsPlaying())
            {
                // Same pulse as for hearts, with the field again holding the colour tween.
                starTweeners = StartText.rectTransform.DOScale(0.7f, 0.15f).SetLoops(2, LoopType.Yoyo);
                starTweeners = StartText.DOColor(Color.red, 0.15f).SetLoops(2, LoopType.Yoyo);
            }
        }
    }

    public float MaxArmorValue
    {
        get
        {
            return maxArmorValue;
        }

        set
        {
            maxArmorValue = value;
            SetArmorShow();
        }
    }

    public float CurrArmorValue
    {
        get
        {
            return currArmorValue;
        }

        set
        {
            currArmorValue = value;
            SetArmorShow();
        }
    }

    /// <summary>
    /// 设置装甲信息显示
    /// </summary>
    private void SetArmorShow()
    {
        // A maximum of 0 hides the panel, and a negative maximum leaves it as it was.
        if (MaxArmorValue == 0)
        {
            armorPanelObj.SetActive(false);
        }
        else if(MaxArmorValue>0)
        {
            armorPanelObj.SetActive(true);
            // Example: current 2.5 and max 10 fill the bar to 0.25 and show 2.5/10.
            armorBar.fillAmount = CurrArmorValue / MaxArmorValue;
            armorValueText.text = CurrArmorValue.ToString("F1") + "/" + MaxArmorValue.ToString("F0");
        }
    }

    void Start()
    {
        // The text is set directly here, so the opening values appear without a pulse.
        HeartText.text = heartNum.ToString();
        StartText.text = starNum.ToString();
        GameManage.Instance.player.OnHeartChangeNotify += PlayerHeartChange;
        GameManage.Instance.player.OnStarChangeNotify += PlayerStarChange;
        GameManage.Instance.checkRuneControl.OnConsumeStarNotify += OnConsumeStar;
        SetArmorShow();
    }


    void Update()
    {
        
    }
    /// <summary>
    /// 玩家生命值变化事件
    /// </summary>
    /// <param name="_HeartNum"></param>
    private void PlayerHeartChange(int _HeartNum)
    {
        // The argument is a change, negative for a loss; for example, 1 heart plus -1 gives 0 and
        // raises the no-heart event.
        HeartNum += _HeartNum;
        if(HeartNum<=0 && OnNoHeartNotify!=null)
        {
            OnNoHeartNotify();
        }
    }
    /// <summary>
    /// 玩家星星变化事件
    /// </summary>
    /// <param name="_starNum"></param>
    private void PlayerStarChange(int _starNum)
    {
        StarNum += _starNum;
    }
    /// <summary>
    /// 获得星星
    /// </summary>
    /// <param name="_starNum"></param>
    private void OnGetStarNotify(int _starNum)
    {
        StarNum += _starNum;
    }

    /// <summary>
    /// 扣除星星
    /// </summary>
    /// <param name="_starNum"></param>
    /// <returns></returns>
    public bool OnConsumeStar(int _starNum)
    {
        // Spending is all or nothing: with 3 stars, a cost of 5 returns false and leaves the count
        // as it was, while a cost of exactly 3 succeeds and leaves 0.
        if (StarNum-_starNum>=0)
        {
            StarNum -= _starNum;
            return true;
        }
        return false;
    }
}
