using DG.Tweening;
using UnityEngine;

/// <summary>
/// A short-lived floor circle that spins and pulses only while the player is within 3 units, and
/// slows the player while inside it.
/// </summary>
public class MagicCircle : MonoBehaviour
{
    public enum MagicTypeEnum
    {
        Slow,
    }
    [SerializeField]
    private MagicTypeEnum magicType;

    [SerializeField]
    private string magicINfo;

    public Color targetColor;
    public Color UsedColor;
    private bool isStaying;
    private bool isSpelling;
    private Color lastColor;
    public float StayTime;
    public float direcSpeed =5;
    private float direction;
    [SerializeField]
    private float createTime = 5;
    private float playerMoveSpeed=1f;

    private DG.Tweening.Tweener tweener;
    public MagicTypeEnum MagicType { get => magicType; set => magicType = value; }
    public bool IsStaying
    {
        get => isStaying;
        set
        {
            isStaying = value;
            if (IsStaying)
            {
                GameManage.Instance.GetComponent<BufferManage>().CreateBuffer("SlowMagic",false);
            }
            else
            {
                GameManage.Instance.GetComponent<BufferManage>().RemoveBuffer("SlowMagic");
            }
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        lastColor = this.GetComponent<SpriteRenderer>().color;
        tweener = this.GetComponent<SpriteRenderer>().DOColor(targetColor, 1.0f).SetLoops(-1, LoopType.Yoyo);

        // The player's speed at spawn.
        playerMoveSpeed = GameManage.Instance.player.MoveSpeed;

        // The circle destroys itself after createTime seconds, which runs OnDestroy and restores
        // the speed of a player inside it.
        Destroy(this.gameObject, createTime);
    }

    // Update is called once per frame
    void Update()
    {
        CheckPlayerDistance();
        AutoSetChildColor();
    }

    private void CheckPlayerDistance()
    {
        if ((transform.position - GameManage.Instance.player.transform.position).magnitude < 3f)
        {
            Turn();
            if (!tweener.IsPlaying())
                    tweener.Play();
        }
        else
        {
            if (tweener.IsPlaying())
                tweener.Pause();
        }
    }

    protected void AutoSetChildColor()
    {
        if (lastColor != this.GetComponent<SpriteRenderer>().color)
        {
            lastColor = this.GetComponent<SpriteRenderer>().color;
            SpriteRenderer[] arr = this.GetComponentsInChildren<SpriteRenderer>();
            foreach (var sr in arr)
            {
                sr.color = this.GetComponent<SpriteRenderer>().color;
            }
        }
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.name.Contains("player")&&MagicType==MagicTypeEnum.Slow)
        {
            // Runs every frame of contact and sets speed to two thirds of the captured value, so
            // repeated calls do not compound; with 6 the player moves at 4.
            GameManage.Instance.player.MoveSpeed = playerMoveSpeed*2/3f;
            IsStaying = true;
        }
    }

    protected void Turn()
    {
        direction += Time.deltaTime * direcSpeed;
        transform.localEulerAngles = new Vector3(0f, 0f,- direction);
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.name.Contains("player") && MagicType == MagicTypeEnum.Slow)
        {
            // Exit and destroy set speed back to the captured value.
            GameManage.Instance.player.MoveSpeed = playerMoveSpeed;
            IsStaying = false;
        }
    }

    private void OnDestroy()
    {
        // Only a player still inside the circle gets the captured speed back, so a circle that
        // expires elsewhere leaves speed and buffs as they are.
        if (MagicType == MagicTypeEnum.Slow && IsStaying)
        {
            GameManage.Instance.player.MoveSpeed = playerMoveSpeed;
            IsStaying = false;
        }
    }
}
