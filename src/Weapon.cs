/*
 * Drives one weapon attached to the player. Each frame it snaps to the player's position, aims
 * along the skillControl input when isCanControl is set or else spins steadily, and runs the
 * MeteorSword bullet timer. Trigger contacts act according to the weapon's Type: Type 2 turns
 * bullets back, and Type 1 reacts to enemies with a possible bomb and special effects chosen by
 * weapon name. Both kinds of hit cost 1 HP, but only while isBroken is set. The HP setter removes
 * the weapon from WeaponManage and destroys it once HP reaches 0.
 */
using UnityEngine;

public class Weapon : MonoBehaviour
{
    /// <summary>
    /// 防卫部位
    /// </summary>
    public enum DefensePartEnum
    {
        Head = 0,
        Chest = 1,
        Shield = 2,
        Around = 3
    }

    [SerializeField]
    private DefensePartEnum defensePart;

    public SkillControl skillControl;
    /// <summary>
    /// 能量是否被打光
    /// </summary>
    public bool isBroken;
    /// <summary>
    /// 是否能操控武器
    /// </summary>
    public bool isCanControl;
    /// <summary>
    /// 转向
    /// </summary>
    private float direction;
    /// <summary>
    /// 是否生成炸弹
    /// </summary>

    [SerializeField]
    private bool iscreateBomb;

    public GameObject colorItem;

    public GameObject EffectPointObj;
    /// <summary>
    /// 创建武器特效记时器
    /// </summary>
    private float timer;

    [SerializeField]
    private float fireRate;

    /// <summary>
    /// 武器名称
    /// </summary>
    [SerializeField]
    private string weaponName = "weapon";

    /// <summary>
    /// 武器类型：1、攻击敌人 2、反弹子弹
    /// </summary>
    public int Type = 1;

    /// <summary>
    /// 防御类型
    /// </summary>
    [SerializeField]
    private int defenseType = 1;

    /// <summary>
    /// 攻击力
    /// </summary>
    [SerializeField]
    private float power = 1f;

    private float direcSpeed = 5f;

    [SerializeField]
    private float hP = 5f;

    [SerializeField]
    private float maxHp = 5f;

    [SerializeField]
    private bool isTurn = true;

    /// <summary>
    /// 武器生成炸弹的概率
    /// </summary>
    [SerializeField]
    private float createBombProb=10;

    /// <summary>
    /// 武器血量
    /// </summary>
    public float HP
    {
        get
        {
            return hP;
        }

        set
        {
            hP = value;
            if (hP <= 0)
            {
                DestoryWeapon();
            }
        }
    }

    /// <summary>
    /// Roughly one enemy hit in CreateBombProb drops a bomb; the roll is in OnTriggerEnter2D.
    /// </summary>
    public float CreateBombProb
    {
        get
        {
            return createBombProb;
        }

        set
        {
            createBombProb = value;
        }
    }

    /// <summary>
    /// The setter tints colorItem dark red when bombs are on and white when they are off. A value
    /// set in the inspector does not go through the setter, so the tint only follows changes made
    /// in code.
    /// </summary>
    public bool IscreateBomb
    {
        get
        {
            return iscreateBomb;
        }

        set
        {
            iscreateBomb = value;
            if(iscreateBomb)
            {
                colorItem.GetComponent<SpriteRenderer>().color  = new Color(0.8f, 0, 0, 1);
            }
            else
            {
                colorItem.GetComponent<SpriteRenderer>().color = Color.white;
            }
        }
    }

    public float MaxHp
    {
        get
        {
            return maxHp;
        }

        set
        {
            maxHp = value;
        }
    }

    public int DefenseType
    {
        get
        {
            return defenseType;
        }

        set
        {
            defenseType = value;
        }
    }

    public float Power
    {
        get
        {
            return power;
        }

        set
        {
            power = value;
        }
    }

    public bool IsTurn
    {
        get
        {
            return isTurn;
        }

        set
        {
            isTurn = value;
        }
    }

    public DefensePartEnum DefensePart
    {
        get
        {
            return defensePart;
        }

        set
        {
            defensePart = value;
        }
    }

    public string WeaponName
    {
        get
        {
            return weaponName;
        }

        set
        {
            weaponName = value;
        }
    }

    public float DirecSpeed
    {
        get
        {
            return direcSpeed;
        }

        set
        {
            direcSpeed = value;
        }
    }

    // Awake, as Start would run after AddWeapon's ReSetdirection and undo the new weapon's place.
    void Awake()
    {
        direction = -this.transform.localEulerAngles.z;
        // MaxHp is taken from HP here, so the serialized maxHp value is replaced by the starting
        // HP.
        MaxHp = HP;
    }


    void Update()
    {
        SetWeapon();
        KeepPosWithPlayer();
        SetWeaponSpecialEffectAllTime();
    }

    private void SetWeaponSpecialEffectAllTime()
    {
        if (weaponName == "MeteorSword")
        {
            timer += Time.deltaTime;
            // With fireRate 2 a bullet spawns every 0.5 s. The timer resets to 0, so any time past
            // the interval is dropped, and a fireRate of 0 gives an infinite interval and no
            // bullets.
            if (timer > 1 / fireRate)
            {
                BulletManage.Instance.CreateBullet("MeteorBullte", EffectPointObj.transform.position, this.transform.localEulerAngles, 1f);
                timer = 0;
            }
        }
    }
    /// <summary>
    /// 设置特殊效果-仅碰撞敌人触发一次
    /// </summary>
    private void SetWeaponSpecialEffectOnTime(GameObject enemyObj)
    {
        if (weaponName == "SnailSword" && enemyObj!=null)
        {
            // Enemies must carry a SoldierBase. The effect id and duration are fixed by sword
            // name: 1 for 3 s, or 2 for 5 s.
            enemyObj.GetComponent<SoldierBase>().SetSpecialEffect(1, 3f);
        }
        if (weaponName == "PhoenixSword" && enemyObj != null)
        {
            enemyObj.GetComponent<SoldierBase>().SetSpecialEffect(2, 5f);
        }
    }

    //维持位置贴近于玩家
    private void KeepPosWithPlayer()
    {
        // Only the position follows the player; rotation is left to SetWeapon.
        this.transform.position = GameManage.Instance.player.transform.position;
    }

    private void SetWeapon()
    {
        if (isCanControl)
        {
            Vector3 Tran2 = transform.position + new Vector3(skillControl.output.x, skillControl.output.y, 0);
            Vector3 Tran1 = transform.position;
            // This local hides the direction field, so manual aiming never updates the spin angle,
            // and Turn resumes from where it stopped.
            Vector3 direction = (Tran2 - Tran1).normalized;
            // Rotates the weapon so its local left side points along the input; Tran2 minus Tran1
            // is just the input vector.
            transform.rotation = Quaternion.FromToRotation(Vector3.left, direction);
        }
        else
        {
            Turn();
        }
    }
    /// <summary>
    /// 物体的时间旋转自传
    /// </summary>
    protected void Turn()
    {
        if (IsTurn)
        {
            // direction grows by DirecSpeed*10 degrees per second, which is 50 with the default of
            // 5, and is negated into z, so the spin runs clockwise.
            direction += Time.deltaTime * DirecSpeed*10;
            transform.localEulerAngles = new Vector3(0, 0, -direction);
        }
    }

    /// <summary>
    /// 重设物体的朝向
    /// </summary>
    /// <param name="_direction">角度</param>
    public void ReSetdirection(float _direction)
    {
        // IsTurn ends true whatever it was before, so a weapon set not to turn starts turning
        // after a reset.
        IsTurn = false;
        direction = _direction;
        transform.localEulerAngles = new Vector3(0, 0, -direction);
        IsTurn = true;
    }

    /// <summary>
    /// 修改武器状态
    /// </summary>
    /// <param name="brokenHp"></param>
    private void ChangeWeaponHP(float brokenHp)
    {
        if (isBroken)
        {
            // Damage applies only while isBroken is set; otherwise hits leave HP unchanged.
            HP += brokenHp;
        }
    }
    /// <summary>
    /// 销毁武器
    /// </summary>
    private void DestoryWeapon()
    {
        //删除列表中的武器并销毁物体
        WeaponManage.Instance.RemovePlayerWeapon(this.gameObject);
        // The weapon is dropped from WeaponManage's list before its object is destroyed.
        Destroy(this.gameObject);
    }
    /// <summary>
    /// 碰撞检测
    /// </summary>
    /// <param name="other"></param>
    void OnTriggerEnter2D(Collider2D other)
    {
        // Logs every trigger contact with both object names and the time.
        Debug.Log("Weapon-Trigger：" + other.gameObject.name + " by " + this.gameObject.name + " time: " + Time.time);

        if (Type == 2)
        {
            if (other.gameObject.tag == "Bullet")
            {
                // Adding 180 degrees to the bullet's z angle sends it back the way it came.
                other.gameObject.transform.localEulerAngles = new Vector3(0, 0, other.gameObject.transform.localEulerAngles.z + 180);
                ChangeWeaponHP(-1);
            }
        }
        else if (Type == 1)
        {
            if (other.gameObject.tag == "Enemy")
            {
                ChangeWeaponHP(-1);
                if(IscreateBomb)
                {
                    System.DateTime now = System.DateTime.Now;
                    long ticks = now.Ticks;
                    // The seed mixes the low and high 32 bits of the clock ticks.
                    System.Random ran = new System.Random((int)(ticks & 0xffffffffL) | (int)(ticks >> 32));
                    // The cast applies before the multiply: CreateBombProb 10 gives Next(1, 1000),
                    // values 1 to 999, of which 100 pass, about 10 %; CreateBombProb 2 gives about
                    // 50 %. The value must be at least 1, because a smaller one puts the upper
                    // bound below the lower bound of 1.
                    if (ran.Next(1,(int)CreateBombProb*100) <= 100)
                    {
                        GameManage.Instance.GetComponent<BombManage>().createBomb(this.transform.position);
                    }
                }
                //设置特殊效果--对碰撞时击中敌人有效果
                SetWeaponSpecialEffectOnTime(other.gameObject);
            }
        }
    }
}
