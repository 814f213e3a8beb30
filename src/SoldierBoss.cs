/*
 * Two-phase boss that extends SoldierGuard but replaces its movement with a looping attack
 * coroutine. Start launches the phase-1 loop; Update then checks health, pins the fists to their
 * stored offsets, and starts or stops the loop as the player enters or leaves CautionScope.
 * Dropping below half health sets Step to 2, whose SetNextStep override speeds the boss up, swaps
 * in the phase-2 loop and lights the fist particles. Each loop chains moving to the player, laser
 * sweeps, fist punches and spawning minions or magic circles, with attackCoroutine holding
 * whichever loop runs.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using DG.Tweening;
public class SoldierBoss : SoldierGuard
{
    public LayerMask mask;//Player,Wall
    public LayerMask enemyMask;//Enemy
    public GameObject[] FistObjs;
    public GameObject LasterLineObj;


    [SerializeField]
    private float fistAttackRandomOffset = 0.2f;
    private bool isFistAttacking;
    /// <summary>
    /// Each fist's local position captured in Start, restored every frame by KeepPosWithMain unless
    /// a punch is under way.
    /// </summary>
    private Vector3[] FistObjPos;

    //攻击状态
    [SerializeField]
    private int currAttactStep = 1;

    //激光左右旋转速度
    [SerializeField]
    private float LasterMovespeed = 0.5f;

    private bool isInAttack;
    // The running attack loop, so that a phase change or leaving range stops it alone.
    private Coroutine attackCoroutine;

    private int allowNearEnemyNum = 5;
    public int AllowNearEnemyNum { get => allowNearEnemyNum; set => allowNearEnemyNum = value; }

    // Start is called before the first frame update
    void Start()
    {
        enemyName = "SoldierBoss1";
        BeginStep1();
        // Marked as attacking because Start already launched the phase-1 loop, so CheckPlayerRange
        // does not start a second one on the first frame in range.
        isInAttack = true;

        FistObjPos = new Vector3[FistObjs.Length];
        for (int i = 0;i<FistObjs.Length ;i++ )
        {
            if (FistObjs[i] != null)
            {
                FistObjPos[i] = FistObjs[i].transform.localPosition;
            }
        }
        for (int i = 0; i < FistObjs.Length; i++)
        {
            if (FistObjs[i] != null)
            {
                FistObjs[i].GetComponentInChildren<ParticleSystem>().Stop();
            }
        }
        LasterLineObj.SetActive(false);
    }


    // Update is called once per frame
    public override void Update()
	{
        if (IsWaitCoroutineComplete)
        {
            move();
            CheckHp();
            KeepPosWithMain();
            CheckPlayerRange();
        }
	}


    private void CheckPlayerRange()
    {
        distance = (transform.position - GameManage.Instance.player.transform.position).magnitude;
        
        if (distance < CautionScope)
        {

            if (!isInAttack)
            {
                isInAttack = true;

                // Restarts the loop for the current phase, so a boss in phase 2 resumes with the
                // phase-2 pattern.
                if (Step == 1)
                {
                    attackCoroutine = StartCoroutine(BeginAttackStep1());
                }
                else if (Step == 2)
                {
                    attackCoroutine = StartCoroutine(BeginAttackStep2());
                }
            }
        }
        else
        {
            isInAttack = false;
            // Leaving range stops the attack loop, including a running laser or fist attack, so
            // the laser object or isFistAttacking can be left in their current state; special
            // effects and waits run on.
            StopCoroutine(attackCoroutine);
        }
    }

    /// <summary>
    /// 与本体保持位置
    /// </summary>
    private void KeepPosWithMain()
    {
        if (isFistAttacking==false)
        {
            for (int i = 0; i < FistObjs.Length; i++)
            {
                if (FistObjs[i] != null)
                {
                    FistObjs[i].transform.localPosition = FistObjPos[i];
                }
            }
        }
    }

    private void CheckHp()
    {
        // E.g. with MaxhP 20 the switch happens once HP falls below 10; the Step check makes it
        // fire only once.
        if (HP < MaxhP / 2&&Step==1)
        {
            Step = 2;
        }
    }
    protected IEnumerator BeginAttackStep1()
    {
        // The loop condition is read only between rounds; SetNextStep stops this coroutine
        // outright rather than waiting for it.
        while (currAttactStep==1)
        {

            yield return MoveToPlayer(2, MoveInterval);

            yield return LasterAttack(1.5f);

            yield return FistAttack(3, MoveInterval);

            yield return CreateSoldier("SoldierSir", 2);
        }
    }

    protected IEnumerator BeginAttackStep2()
    {
        while (currAttactStep == 2)
        {

            yield return MoveToPlayer(3, MoveInterval);
            
            yield return LasterAttack(2f);

            yield return FistAttack(4, MoveInterval );

            yield return LasterAttack(4f);

            yield return CreateSoldier("SoldierSir", 3);

            yield return CreateMagicCircle(MagicCircle.MagicTypeEnum.Slow, 1);
        }
    }

    protected IEnumerator BeginAttackStep3()
    {
        while (currAttactStep == 3)
        {

            yield return MoveToPlayer(4, MoveInterval);

            yield return FistAttack(5, MoveInterval );

            yield return CreateSoldier("SoldierSir", 5);
        }
    }


    #region 各种攻击组合

    IEnumerator MoveToPlayer(int Times, float Interval)
    {
        for (int i = 0; i < Times; i++)
        {

            Vector3 targetPos = GameManage.Instance.player.transform.position;
            while (true)
            {
                // Called every frame with a fixed snapshot of the player's position; the round
                // ends once the boss is within 0.5 units or MoveWithPath reports no path left.
                int movePathCount = MoveWithPath(targetPos, MoveTime, 0);

                Vector3 dir = (targetPos - transform.position);
                if (dir.magnitude < 0.5 || movePathCount <= 0)
                {
                    break;
                }
                yield return null;
            }
            yield return new WaitForSeconds(Interval);
        }
    }

    IEnumerator FistAttack(int Times, float Interval)
    {

        isFistAttacking = true;
        for (int i = 0; i < Times; i++)
        {
            float InternalTime = 0;

            for (int j = 0; j < FistObjs.Length; j++)
            {
                if (FistObjs[j] != null)
                {
                    Vector3 targetPos = GameManage.Instance.player.transform.position + new Vector3(Random.Range(-fistAttackRandomOffset, fistAttackRandomOffset), Random.Range(-fistAttackRandomOffset, fistAttackRandomOffset), 0);
                    float disstance = (targetPos - FistObjs[j].transform.position).magnitude;
                    // Travel time grows with distance but is floored at distance 1; e.g. distance
                    // 0.6 and MoveTime 0.7 give 1 / 0.7 ≈ 1.43 s each way.
                    InternalTime = (disstance < 1 ? 1 : disstance) / MoveTime;
                    FistObjs[j].transform.DOMove(targetPos, InternalTime).SetLoops(2, LoopType.Yoyo);

                }
            }
            // Waits for the out-and-back tween of the last fist processed plus 0.2 s; for 1.43 s
            // that is about 3.06 s.
            yield return new WaitForSeconds(InternalTime * 2 + 0.2f);
        }

        isFistAttacking = false;
    }
    IEnumerator CreateSoldier(string EnemyName, int createNum)
    {

        Collider2D[] colliders = new Collider2D[10];
        int havingNum = Physics2D.OverlapCircleNonAlloc(transform.position, CautionScope, colliders, enemyMask);

        if (havingNum > 0)
        {

            // One of the found colliders is left out of the count; e.g. AllowNearEnemyNum 5 and
            // three hits allow 3 more, so a request for 2 spawns 2. With no hits nothing spawns
            // and no wait follows.
            int currAllowCreateEnemyNum = AllowNearEnemyNum - (havingNum-1);
            if (currAllowCreateEnemyNum > 0)
            {

                for (int i = 0; i < (currAllowCreateEnemyNum<createNum?currAllowCreateEnemyNum:createNum); i++)
                {
                    Vector3 createPos = GameManage.Instance.player.transform.position + new Vector3(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), 0);
                    GameManage.Instance.GetComponent<EnemyManage>().CreateEnemy(EnemyName, createPos);
                }
                yield return new WaitForSeconds(MoveInterval);
            }

        }
    }
    IEnumerator CreateMagicCircle(MagicCircle.MagicTypeEnum magicType, int createNum)
    {

        for (int i = 0; i < createNum; i++)
        {
            Vector3 createPos = GameManage.Instance.player.transform.position + new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f), UnityEngine.Random.Range(-0.2f, 0.2f), 0);
            GameManage.Instance.GetComponent<MagicCircleManage>().CreateMagicCircle(magicType, createPos);
        }


        yield return new WaitForSeconds(MoveInterval);
    }

    IEnumerator LasterAttack(float CreateTimer)
    {

        LasterLineObj.SetActive(true);

        // A thin 0.01 line first shows where the beam will go; after MoveInterval it widens to
        // 0.08 and starts hurting.
        LasterLineObj.GetComponent<LineRenderer>().startWidth = 0.01f;
        LasterLineObj.GetComponent<LineRenderer>().endWidth = 0.01f;
        // The beam extends 1.5 times the boss-to-player vector, so it reaches past the player's
        // position at that moment.
        Vector3 lineEndPos = (GameManage.Instance.player.transform.position - transform.position) * 1.5f;
        LasterLineObj.GetComponent<LineRenderer>().SetPosition(1, lineEndPos);

        yield return new WaitForSeconds(MoveInterval);

        LasterLineObj.GetComponent<LineRenderer>().startWidth = 0.08f;
        LasterLineObj.GetComponent<LineRenderer>().endWidth = 0.08f;


        yield return RaycastPlayer(lineEndPos,CreateTimer);
        LasterLineObj.SetActive(false);

    }
    IEnumerator RaycastPlayer(Vector3 direction,float RaycastTimer)
    {

        float currTime = 0;
        // The angle is measured from the +y axis (Atan2 of x over y), matching the Sin for x and
        // Cos for y used when rebuilding the vector below.
        float currAngel = Mathf.Atan2(direction.x, direction.y);
        while (currTime < RaycastTimer)
        {
            currTime += Time.deltaTime;
            if (Step == 2)
            {
                // Only phase 2 sweeps the beam, turning it by LasterMovespeed radians per second;
                // at 0.5 over a 4 s laser that is 2 radians.
                currAngel += LasterMovespeed * Time.deltaTime;

                direction = new Vector3(Mathf.Sin(currAngel) * direction.magnitude, Mathf.Cos(currAngel) * direction.magnitude, 0);
                LasterLineObj.GetComponent<LineRenderer>().SetPosition(1, direction);
            }
            // The ray is cast every frame, so the player takes 1 damage for each frame the beam
            // touches them.
            Raycast(direction);
            yield return null;
        }
    }


    void Raycast(Vector3 direction)
    {
        RaycastHit2D hit = Physics2D.Raycast(LasterLineObj.transform.position, direction, direction.magnitude, mask);
        if (hit.collider!=null&&hit.collider.name == "player")
        {
            GameManage.Instance.player.HurtWithOutArmor(1f);
        }
    }
    #endregion
    protected override void SetNextStep()
    {

        if (Step == 2)
        {
            // E.g. MoveTime 0.7 becomes about 0.47 and MoveInterval 1 becomes 0.75; this override
            // does not call the guard's version, so its HP doubling and other changes do not
            // apply.
            MoveTime *= 2 / 3f;
            MoveInterval *= 3 / 4f;
            currAttactStep = 2;
            // Setting currAttactStep ends the phase-1 loop's condition, but the loop is also
            // stopped here so the phase-2 pattern starts at once.
            StopCoroutine(attackCoroutine);
            attackCoroutine = StartCoroutine(BeginAttackStep2());

            for (int i = 0; i < FistObjs.Length; i++)
            {
                if (FistObjs[i] != null)
                {
                    FistObjs[i].GetComponentInChildren<ParticleSystem>().Play();
                }
            }
        }
    }
    protected override void move()
	{
        // Every case is empty, so the boss moves only inside its attack coroutines.
        switch (Step)
        {
            case 1:

                break;
            case 2:

                break;
            default:
                break;

        }
    }

	protected void BeginStep1()
    {
        attackCoroutine = StartCoroutine(BeginAttackStep1());
    }
}
