/*
 * Drives a temporary hired guard that stays near GuardItemObj, attacks enemies close to it and
 * leaves after a set time. In each frame the inherited wait flag allows, move advances the
 * lifetime timer. It then either confirms the mercenary is within CautionScope of the guarded
 * object or walks it back and drops its target. Within range it picks a target from the layers in
 * mask, chases it and swings its weapon child; otherwise it wanders in small random steps.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class Mercenary : MoveBase {

    public UnityEngine.LayerMask mask;
    public GameObject GuardItemObj;

    /// <summary>
    /// 警戒距离
    /// </summary>
    public float CautionScope = 2;
    private float hp = 10;


    private float stayHarm = 0.1f;

    /// <summary>
    /// 停留等待的秒计时
    /// </summary>
    [SerializeField]
    private float moveTime = 0.8f;
    /// <summary>
    /// 中立生物消失时间
    /// </summary>
    [SerializeField]
    private float mercenaryTime = 100;
    /// <summary>
    /// 攻击距离 1格
    /// </summary>
    private float attackMove = 1;

    public GameObject weaponObj;

    private GameObject attackEnemyObj;
    private GameObject lastEnemyObj;
    private  Tweener tweenerRotate;

    #region 属性

    public float MoveTime
    {
        get
        {
            return moveTime;
        }

        set
        {
            moveTime = value;
        }
    }

    public float AttackMove
    {
        get
        {
            return attackMove;
        }

        set
        {
            attackMove = value;
        }
    }




    public float StayHarm
    {
        get
        {
            return stayHarm;
        }

        set
        {
            stayHarm = value;
        }
    }

    public float MercenaryTime
    {
        get
        {
            return mercenaryTime;
        }

        set
        {
            mercenaryTime = value;
        }
    }

    public GameObject AttackEnemyObj
    {
        get
        {
            return attackEnemyObj;
        }

        set
        {
            // lastEnemyObj takes the target being replaced (only a non-null one), so it keeps the
            // previous target after AttackEnemyObj is cleared; move() compares a new pick against
            // it to decide whether to shout again.
            if (attackEnemyObj != null)
            {
                lastEnemyObj = attackEnemyObj;
            }
            attackEnemyObj = value;
        }
    }

    #endregion


    // Start is called before the first frame update
    void Start()
    {
        weaponObj = gameObject.transform.Find("Weapon").gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        if (IsWaitCoroutineComplete)
        {
            move();
        }
    }

    float timer;
    protected void move()
    {
        timer += Time.deltaTime;
        // Lifetime counts only while move runs, so frames spent waiting don't use it up. Example:
        // with MercenaryTime 100, the farewell plays after 100 seconds of active frames and the
        // object is destroyed one second later. Resetting the timer keeps the farewell from
        // repeating during that second.
        if (timer > MercenaryTime)
        {
            timer = 0;
            GameManage.Instance.GetComponent<EffectManage>().createEffect(Effect.EffectTypeEnum.Die_smoke, gameObject.transform.position);
            GameManage.Instance.GetComponent<SpeakDialogManage>().CreateSpeakDialog(this.gameObject, new List<string>() { "合作愉快！有缘再见" }, false);
            Destroy(gameObject, 1);
        }

        #region 检查玩家距离
        // 检查玩家距离
        if (CheckPlayerCautionScope())
        {
            if (AttackEnemyObj == null)
            {
                // The buffer holds three colliders, so at most three candidates are considered.
                // The circle is centred on the guarded object rather than on the mercenary, so
                // targets are chosen by their distance from that object.
                Collider2D[] collider2Ds = new Collider2D[3];
                int count = Physics2D.OverlapCircleNonAlloc(GuardItemObj.transform.position, CautionScope, collider2Ds, mask);
                if (count > 0)
                {
                    int index = UnityEngine.Random.Range(0, count);
                    AttackEnemyObj = collider2Ds[index].gameObject;
                    // Shouts only for a new target. After a target is dropped, lastEnemyObj still
                    // holds it, so picking the same collider again stays silent.
                    if (lastEnemyObj == null || AttackEnemyObj != lastEnemyObj)
                    {
                        GameManage.Instance.GetComponent<SpeakDialogManage>().CreateSpeakDialog(this.gameObject, new List<string>() { "受死！" }, false);
                    }
                }
            }

            #region 状态检查
            if (AttackEnemyObj != null)
            {
                AttackEnemy();
            }
            else
            {
                RandomMove(0.1f, CautionScope / 6f, MoveTime);
            }
            #endregion
        }
        #endregion
    }

    #region 方法
    /// <summary>
    /// 攻击敌人
    /// </summary>
    private void AttackEnemy()
    {
        #region 移动至或攻击敌人
        if (AttackEnemyObj != null)
        {
            Vector3 tagPos = AttackEnemyObj.transform.position + new Vector3(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.1f, 0.1f), 0);
            // The target point is jittered by up to 0.1 in x and y each frame. A negative result
            // makes the mercenary wander and drop the target, so the next frame searches again;
            // the weapon still swings this frame.
            if (MoveWithPath(tagPos, AttackMove, MoveInterval) < 0)
            {
                RandomMove(0.1f, CautionScope / 6f, MoveTime);
                AttackEnemyObj = null;
            }
            UseWeapon();
        }
        #endregion
    }

    private void UseWeapon()
    {
        // Rotates the weapon to 90 degrees on z over 0.25 seconds and back through the two Yoyo
        // loops, so one swing lasts half a second.
        DoTweenerRotate(new Vector3(0, 0, 90), 0.25f);
    }



    /// <summary>
    /// 检查 环境对象 与 玩家的距离是否小于警戒距离
    /// </summary>
    /// <returns></returns>
    private bool CheckPlayerCautionScope()
    {
        // Measures the mercenary's distance to GuardItemObj, not to the player.
        float diatanceScope = (transform.position - GuardItemObj.transform.position).magnitude;
        if (diatanceScope < CautionScope)
        {
            return true;
        }
        else
        {
            #region 靠近 环境对象
            // Out of range, it heads for a random point within CautionScope / 2 of the guarded
            // object on each axis. With CautionScope 2 that is a 2 by 2 square. Clearing the
            // target abandons a chase that led out of range.
            Vector3 tagPos = GuardItemObj.transform.position + new Vector3(UnityEngine.Random.Range(-CautionScope / 2f, CautionScope / 2f), UnityEngine.Random.Range(-CautionScope / 2f, CautionScope / 2f), 0);
            if (MoveWithPath(tagPos, MoveTime, MoveInterval) <= 0)
            {
                RandomMove(0.1f, CautionScope / 6, MoveTime);
            }
            AttackEnemyObj = null;
            #endregion
            return false;
        }
    }

    private void DoTweenerRotate(Vector3 tagRotate, float duration)
    {
        // A new swing starts only when none exists or the last one has finished, so calls made
        // every frame during an attack don't restart it midway.
        if (tweenerRotate == null|| !tweenerRotate.IsPlaying())
        {
            tweenerRotate = weaponObj.transform.DORotate(tagRotate, duration).SetLoops(2, LoopType.Yoyo);

        }
    }

    #region Collider

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.name == "Tilemap")
        {

            return;
        }
        if (other.gameObject.tag == "Enemy")
        {
            EndTweener();

        }
    }
    void OnTriggerEnter2D(Collider2D other)
    {
    }

    void OnTriggerStay2D(Collider2D other)
    {

    }

    protected virtual void OnCollisionStay2D(Collision2D other)
    {
        if (other.gameObject.tag == "Enemy")
        {
            EndTweener();

        }
    }
    #endregion
    #endregion
}
