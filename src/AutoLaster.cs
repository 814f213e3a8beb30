/*
 * Pairs nearby emitters into beams that periodically hurt the player. Each emitter waits a random
 * delay, then picks a random collider within Radius on `mask`. A successful match writes both
 * sides: this emitter becomes the sender, and the partner becomes the receiver and turns red. Only
 * the sender then runs a cycle driven by `timer`: a thin warning line, then a thick line that
 * raycasts for the player. After that it unpairs both emitters so they can search again. Damage is
 * throttled by playerNoCheckTime.
 */
using UnityEngine;

public class AutoLaster : MonoBehaviour
{
    public float FlasterOnTime { get => flasterOnTime; set => flasterOnTime = value; }


    public float FlasterOffTime { get => flasterOffTime; set => flasterOffTime = value; }
    public float FlasterWarningTime { get => flasterWarningTime; set => flasterWarningTime = value; }
    public float PlayerNoCheckTime { get => playerNoCheckTime; set => playerNoCheckTime = value; }
    public float Radius { get => radius; set => radius = value; }
   
    public float CheckPlayerTime { get => checkPlayerTime; set => checkPlayerTime = value; }
    public GameObject AutoCpObj { get => autoCpObj; set => autoCpObj = value; }
    /// <summary>
    /// Setting the flag also recolors the sprite: red for a receiver, white otherwise.
    /// </summary>
    public bool IsReceivepoint { get => isReceivepoint; set { 
            isReceivepoint = value;
            if (isReceivepoint)
            {
                gameObject.GetComponent<SpriteRenderer>().color = Color.red;
            }
            else
            {
                gameObject.GetComponent<SpriteRenderer>().color = Color.white;
            }
        } }
    public float DelayCpTime { get => delayCpTime; set => delayCpTime = value; }
    public bool IsMatchSuccess { get => isMatchSuccess; set => isMatchSuccess = value; }


    #region 光波控制参数
    [SerializeField]
    float flasterOnTime = 1;
    [SerializeField]
    float flasterOffTime = 1;

    [SerializeField]
    float flasterWarningTime = 0.1f;
    #endregion

    public LayerMask mask;
   
    [SerializeField]
    private float timer=0;
    [SerializeField]
    private GameObject autoCpObj;
    [SerializeField]
    private bool isReceivepoint;
    [SerializeField]
    private bool isMatchSuccess;

    public LayerMask playermask;   
    [SerializeField]
    float playerNoCheckTime = 2;
    [SerializeField]
    float radius = 4;

    /// <summary>
    /// 延迟击中点 
    /// </summary>
    [SerializeField]
    float delayCpTime = 1;

    public GameObject lineObj;

    /// <summary>
    /// Time since the player was last damaged, compared against playerNoCheckTime.
    /// </summary>
    float checkPlayerTime = 0;
    // Start is called before the first frame update
    void Start()
    {
        //随机生成延迟击中时间点，免得太有规律
        DelayCpTime= Random.Range(0f, 5f);

        lineObj.SetActive(false);
    }



    // Update is called once per frame
    void Update()
    {
        
            AutoMatic();
        
        
    }


    private void AutoMatic()
    {
        timer += Time.deltaTime;
        checkPlayerTime += Time.deltaTime;

        // Receivers are marked matched as well, so they neither search nor fire until their sender
        // unpairs them.
        if (!IsMatchSuccess)
        {
            if (timer > DelayCpTime)
            {
                // The timer is reset only on a match. A failed search leaves it running past the
                // delay, so the search repeats every frame.
                if (OverlapCircleNonAlloc())
                { 
                  
                    ///匹配之后重设定时器重新计算时间，确保装置能联合工作
                    timer = 0;
                }
            }
        }

        // Only the sender side of a pair drives the beam.
        if (IsMatchSuccess&&!IsReceivepoint)
        {
            LasterControl();

        }
        

    }

    private void LasterControl()
    {

        // Phases with the defaults 0.1 and 1. From 0 to 0.1 a 0.01-wide line is shown. From 0.1 to
        // 1 the line is 0.08 wide and raycasts. Past 1 it hides, resets and unpairs. At exactly
        // 0.1 both branches run, and the later, wider setting wins.
        if (timer >= 0 && timer <= FlasterWarningTime)
        {
            lineObj.SetActive(true);
            lineObj.GetComponent<LineRenderer>().startWidth = 0.01f;
            lineObj.GetComponent<LineRenderer>().endWidth = 0.01f;
            SetLineReceivepoint();
        }


        if (timer >= FlasterWarningTime && timer <= FlasterOnTime)
        {

            lineObj.GetComponent<LineRenderer>().startWidth = 0.08f;
            lineObj.GetComponent<LineRenderer>().endWidth = 0.08f;
            SetLineReceivepoint();
            Raycast();

        }
        else if (timer > FlasterOnTime)
        {
            lineObj.SetActive(false);
            timer = 0;
            // Clearing both sides sends each emitter back to searching with its own DelayCpTime.
            SetAutoLaster(AutoCpObj, 2);
        }
        else if (timer < 0)
        {
        }
    }


    void SetLineReceivepoint()
    {
        // Point 1 receives the offset from this emitter to its partner, not the partner's world
        // position.
        Vector3 nomLinePos = AutoCpObj.transform.position - transform.position;
        lineObj.GetComponent<LineRenderer>().SetPosition(1, nomLinePos);
    }
    private bool OverlapCircleNonAlloc()
    {
        // Only the first 5 overlapping colliders are considered, and this emitter's own collider
        // can be among them.
        Collider2D[] cs = new Collider2D[5];        

        int hitNumber = Physics2D.OverlapCircleNonAlloc(transform.position, Radius, cs, mask);

        // A single hit can only be this emitter itself, so a partner needs at least two hits.
        if (hitNumber > 1)
        { 
            // The random pick may be this emitter or an already matched one. The search then fails
            // for this frame and is retried on the next.
            int num = Random.Range(0, hitNumber);

            ///如果是已匹配或是自己则不匹设置
            if (cs[num].gameObject.GetComponent<AutoLaster>().IsMatchSuccess || cs[num].gameObject == this.gameObject)
            {
                
                return false;
            }
            else
            {
                ///进行自动火焰匹配，目标成功则互相设置接收点
                SetAutoLaster(cs[num].gameObject, 1);
                return true;
            }
        }
        else
        {
        return false;
        }

    }

    /// <summary>
    /// SetType 1 pairs this emitter as sender with cpObj as receiver; any other value clears the
    /// pairing on both sides.
    /// </summary>
    void SetAutoLaster(GameObject cpObj ,int SetType)
    {
        if (SetType==1)
        {
            this.AutoCpObj = cpObj;
            IsReceivepoint = false;
            IsMatchSuccess = true;

            cpObj.GetComponent<AutoLaster>().AutoCpObj = this.gameObject;
            cpObj.GetComponent<AutoLaster>().IsReceivepoint = true;
            cpObj.GetComponent<AutoLaster>().IsMatchSuccess = true;
        }
        else
        {
            this.AutoCpObj = null;
            IsReceivepoint = false;
            IsMatchSuccess = false;

            cpObj.GetComponent<AutoLaster>().AutoCpObj = null;
            cpObj.GetComponent<AutoLaster>().IsReceivepoint = false;
            cpObj.GetComponent<AutoLaster>().IsMatchSuccess = false;
        }

    }

    private void Raycast()
    {
        if (!IsReceivepoint)
        {
            // The ray runs from this emitter toward its partner, exactly as long as the gap
            // between them, and tests only playermask layers.
            RaycastHit2D r = Physics2D.Raycast(this.transform.position, AutoCpObj.transform.position - this.transform.position, (AutoCpObj.transform.position - this.transform.position).magnitude, playermask);

            if (r.collider != null)
            {
                // Requires the exact name "player". At most one point of armor-ignoring damage
                // lands per playerNoCheckTime; with the default of 2, that is once every 2
                // seconds.
                if (r.collider.name == "player" && checkPlayerTime > playerNoCheckTime)
                {
                    checkPlayerTime = 0;
                    GameManage.Instance.player.HurtWithOutArmor(1);
                }
            }
        }
    }

}
