/*
 * Shared health, damage and death logic for enemies built on MoveBase. Every damage source,
 * whether trigger, collision or a timed special effect, subtracts from the HP property, whose
 * setter updates the enemy health panel, plays hurt feedback and, at zero or below, spawns drops
 * and calls RoleDie. Walls and other enemies reverse direction by 180 degrees, the heading
 * subclasses move along. Special effects run as one coroutine at a time, guarded by
 * iscoroutineComplete.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;

public class SoldierBase : MoveBase
{
    public float MoveSpeed = 0.8f;
    public float MoveTime = 0.7f;
    public string enemyName = "SoldierBase";
    [SerializeField]
    private string enemyShowName = "小兵";

    [SerializeField]
    private float power = 1;

    /// <summary>
    /// Heading in degrees; subtracting 180 from 90 gives -90, the same heading as 270 under Cos and
    /// Sin.
    /// </summary>
    public float direction;//方向

    private Tweener tweenerColor;//颜色渐变

    [SerializeField]
    protected float hP = 1;

    [SerializeField]
    protected float maxhP = 1;


    public float DropValue = 1;
    [SerializeField]
    private List<DropClass> dropClasses;
    /// <summary>
    /// Set when HP handling starts and reset only after a non-fatal hit, so once an enemy dies
    /// later HP changes just store the value without a second drop or RoleDie.
    /// </summary>
    private bool isInhurt;
    /// <summary>
    /// False while BeginSpecialEffect runs, so SetSpecialEffect ignores new effects until the
    /// current one ends.
    /// </summary>
    private bool iscoroutineComplete = true;

    public float HP
    {
        get
        {
            return hP;
        }
        set
        {
            hP = value;
            if (isInhurt==false)
            {
                isInhurt = true;
                EnemyHealthPanel.Instance.SetEnemyHealthShow(EnemyShowName, MaxhP, HP);
                SoundManage.Instance.PlayOnceSoundWithPoint(SoundManage.SoundTypeEnum.Hurt, this.transform.position, 0.3f);
                if (hP <= 0)
                {
                    DropManage.Instance.CreateDrop((int)DropValue, transform);
                    DropManage.Instance.CreateDropItemBySiglePro(this.dropClasses, this.transform.position);
                    RoleDie();
                }
                else
                {
                    EffectManage.Instance.createEffect(Effect.EffectTypeEnum.KnifeTraceWithBleed, transform.position, transform);

                    // Starts a new flash only when none is running, so rapid hits do not stack
                    // tweens; the two yoyo loops fade to dark red over 0.25 s and back.
                    if (tweenerColor == null || tweenerColor.IsPlaying() == false)
                    {
                        tweenerColor = GetComponent<SpriteRenderer>().DOColor(new Color(0.3f, 0, 0, 1), 0.25f).SetLoops(2, LoopType.Yoyo);
                    }
                    isInhurt = false;
                }
            }
        }
    }

    //血量上限
    public float MaxhP
    {
        get
        {
            return maxhP;
        }

        set
        {
            maxhP = value;
        }
    }

    //介绍
    public string EnemyShowName
    {
        get
        {
            return enemyShowName;
        }

        set
        {
            enemyShowName = value;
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

    // Start is called before the first frame update
    void Start()
    {
        // Maximum health is taken from the inspector value of hP when the object starts, so the
        // panel shows damage against that starting value.
        MaxhP = HP ;
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 设置特殊效果
    /// </summary>
    /// <param name="effectType">1：减速，2：减血</param>
    /// <param name="time">持续时间</param>
    public void SetSpecialEffect(int effectType, float time)
    {
        if(iscoroutineComplete)
            StartCoroutine(BeginSpecialEffect(effectType, time));

    }

    /// <summary>
    ///  1：减速, 2：减血
    /// </summary>
    /// <param name="effectType"></param>
    /// <param name="time"></param>
    /// <returns></returns>
    IEnumerator BeginSpecialEffect(int effectType, float time)
    {
        iscoroutineComplete = false;
        if (effectType == (int)SpecialEffectType.Happy)
        {
            // The saved values are restored after the wait, so MoveTime and MoveSpeed stay at 0.8x
            // for time seconds; e.g. MoveSpeed 0.8 becomes 0.64.
            float currMoveTime = MoveTime;
            float currMoveSpeed = MoveSpeed;
            MoveTime = MoveTime * 0.8f;
            MoveSpeed = MoveSpeed * 0.8f;
            GameObject signTemp = GameManage.Instance.staticSigns[0];
            GameObject createBuffer = Instantiate(signTemp, this.transform.position + new Vector3(0.1f, 0.1f, 0), Quaternion.identity, this.transform);

            Destroy(createBuffer, time);

            yield return new WaitForSeconds(time);
            MoveTime = currMoveTime;
            MoveSpeed = currMoveSpeed;
            yield return null;
        }
        else if (effectType == (int)SpecialEffectType.Slow)
        {
            GameObject signTemp = GameManage.Instance.staticSigns[1];
            // Colours the template in staticSigns[1] itself, so this copy and every later one made
            // from it are red.
            signTemp.GetComponent<SpriteRenderer>().color = Color.red;
            GameObject createBuffer = Instantiate(signTemp, this.transform.position + new Vector3(0.12f, 0.12f, 0), Quaternion.identity, this.transform);

            Destroy(createBuffer, time);
            // Deals 0.4 every 0.5 s starting at once; for time 2 the ticks fall at i = 0, 0.5, 1
            // and 1.5, four ticks and 1.6 damage.
            for (float i = 0; i < time;)
            {
                HP -= 0.4f;
                yield return new WaitForSeconds(0.5f);
                i += 0.5f;
            }
        }
        iscoroutineComplete = true;
    }

    protected virtual void RoleDie()
    {
        GameManage.Instance.GetComponent<EffectManage>().createEffect(Effect.EffectTypeEnum.EnemyDie, transform.position);
        SoundManage.Instance.PlayOnceSoundWithPoint(SoundManage.SoundTypeEnum.Die, transform.position);
        // Destroy takes effect at the end of the frame, so the statistics call below can still
        // read gameObject.tag.
        Destroy(this.gameObject);

        GameManage.Instance.gameStatistics.SomethingDie(enemyName, gameObject.tag, "player");

    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log("Soldier-Trigger：" + other.gameObject.name + " by " + this.gameObject.name + " time: " + Time.time);
        if (other.gameObject.name == "player")
        { }
        if (other.gameObject.tag == "Wall")
        {
            direction -= 180;

        }
        else if(other.gameObject.tag == "Enemy" )
        {
            direction -= 180;
        }
        else if (other.gameObject.tag == "Bullet")
        {
            // Bullets of type Bleed do no damage on contact here; every other type subtracts its
            // Harm.
            if (other.gameObject.GetComponent<Bullet>().BulletType != Bullet.BulletTypeEnum.Bleed)
            {
                HP -= other.gameObject.GetComponent<Bullet>().Harm;
            }
        }
        else if (other.gameObject.tag == "Weapon")
        {
            HP -= other.gameObject.GetComponent<Weapon>().Power;
        }
        else
        {

        }

    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.tag == "Mercenary" && other.gameObject.GetComponent<Mercenary>() != null)
        {
        }

    }
    protected virtual void OnCollisionEnter2D(Collision2D other)
    {
        Debug.Log("Soldier-Trigger：" + other.gameObject.name + " by " + this.gameObject.name + " time: " + Time.time);
        if (other.gameObject.name == "player")
        { }
        // Collisions, unlike triggers, also call EndTweener after reversing.
        if (other.gameObject.tag == "Wall")
        {
            direction -= 180;
            EndTweener();
        }
        else if (other.gameObject.tag == "Enemy")
        {
            direction -= 180;
            EndTweener();
        }
        else if (other.gameObject.tag == "Weapon")
        {
            HP -= other.gameObject.GetComponent<Weapon>().Power;
        }


        // Mercenary contact subtracts StayHarm once per collision start, not for every frame the
        // two stay in contact.
        if (other.gameObject.tag == "Mercenary")
        {
            if (other.gameObject.GetComponent<Mercenary>() != null)
            {
                HP -= other.gameObject.GetComponent<Mercenary>().StayHarm;
                EndTweener();
            }
        }
        else
        {

        }
    }



    protected virtual void OnCollisionStay2D(Collision2D other)
    {

    }
}
