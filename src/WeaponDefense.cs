/*
 * Keeps a defensive piece on the player and turns it each frame. It follows the skillControl input
 * while IsCanControl is set and spins steadily otherwise. Power, HP, MaxHp, IsBroken and
 * DefenseType are plain stored values with no logic in this class, and the HP setter does nothing
 * special at zero.
 */
using UnityEngine;
public class WeaponDefense : MonoBehaviour
{
    public SkillControl skillControl;
    /// <summary>
    /// 能量是否被打光
    /// </summary>
    [SerializeField]
    private bool isBroken;
    /// <summary>
    /// 是否能操控武器
    /// </summary>
    [SerializeField]
    private bool isCanControl;
    /// <summary>
    /// 转向
    /// </summary>
    private float direction;
    /// <summary>
    /// 攻击力
    /// </summary>
    [SerializeField]
    private float power = 1f;

    [SerializeField]
    private float direcSpeed = 5f;

    [SerializeField]
    private float hP = 5f;

    [SerializeField]
    private float maxHp = 5f;

    [SerializeField]
    private bool isTurn = true;

    /// <summary>
    /// 防御类型
    /// </summary>
    [SerializeField]
    private int defenseType = 1;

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

    public bool IsBroken
    {
        get
        {
            return isBroken;
        }

        set
        {
            isBroken = value;
        }
    }

    public bool IsCanControl
    {
        get
        {
            return isCanControl;
        }

        set
        {
            isCanControl = value;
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

    public float HP
    {
        get
        {
            return hP;
        }

        set
        {
            hP = value;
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

    void Start()
    {
        // The spin angle is taken from the current z rotation so that turning continues smoothly
        // from the placed orientation.
        direction = -this.transform.localEulerAngles.z;
        // Copying HP into MaxHp replaces the serialized maxHp with the starting HP.
        MaxHp = HP;
    }


    void Update()
    {
        SetDefense();
        KeepPosWithPlayer();
    }

    //维持位置贴近于玩家
    private void KeepPosWithPlayer()
    {
        // Position only; rotation stays with SetDefense.
        this.transform.position = GameManage.Instance.player.transform.position;
    }

    private void SetDefense()
    {
        if (IsCanControl)
        {
            Vector3 Tran2 = transform.position + new Vector3(skillControl.output.x, skillControl.output.y, 0);
            Vector3 Tran1 = transform.position;
            // As in Weapon, this local hides the direction field, so aiming leaves the spin angle
            // untouched.
            Vector3 direction = (Tran2 - Tran1).normalized;
            // Points the piece's local left side along the input vector.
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
            // DirecSpeed 5 turns the piece 50 degrees per second, clockwise because the angle is
            // negated.
            direction += Time.deltaTime * DirecSpeed * 10;
            transform.localEulerAngles = new Vector3(0, 0, -direction);
        }
    }

    /// <summary>
    /// 重设物体的朝向
    /// </summary>
    /// <param name="_direction">角度</param>
    public void ReSetdirection(float _direction)
    {
        // Leaves IsTurn true afterwards, even if turning was off before the call.
        IsTurn = false;
        direction = _direction;
        transform.localEulerAngles = new Vector3(0, 0, -direction);
        IsTurn = true;
    }
}
