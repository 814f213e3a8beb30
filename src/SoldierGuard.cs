/*
 * Enemy that guards GuardItemObj in two steps. In step 1 it paths back toward a random point near
 * the item whenever it strays beyond CautionScope, chases the player inside that range, and
 * wanders; once the item's Chest reports opened, Step becomes 2. Assigning Step always runs
 * SetNextStep, which in step 2 enlarges the range and changes speeds, doubles HP and turns the eye
 * red; step 2 then only chases or wanders.
 */
using UnityEngine;

using DG.Tweening;
public class SoldierGuard : Soldier
{
    private int step = 1;
    public GameObject eyeball1Obj;
    public GameObject EyeObj;

    public GameObject GuardItemObj;

    public float distance;
    public float CautionScope = 1;
    public int Step
    {
        get => step;
        set
        {
            step = value;
            SetNextStep();
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // A name given before Start (NPC names a hostile robber "Robber") is kept.
        if (enemyName == "SoldierBase") enemyName = "SoldierGuard";
        if (eyeball1Obj != null)
        {
            eyeball1Obj.SetActive(false);
        }
    }

    // Update is called once per frame
    public override void Update()
    {
        // Each step checks the player's distance itself, so the guard keeps to its item and
        // wanders while the player is away.
        if (IsWaitCoroutineComplete)
        {
            move();
        }
    }
    protected virtual void SetNextStep()
    {
        if (step == 2)
        {

            // E.g. CautionScope 1 becomes 5, MoveTime 0.7 becomes 0.875 and MoveInterval 1 becomes
            // about 0.67.
            CautionScope *= 5;
            MoveTime *= 5 / 4f;
            MoveInterval *= 2 / 3f;
            // Goes through the HP setter, so the health panel, hurt sound, slash effect and red
            // flash all play, and MaxhP stays unchanged.
            HP *= 2;
        }
        if (eyeball1Obj != null)
        {
            eyeball1Obj.SetActive(true);
        }
        if (EyeObj != null)
        {
            EyeObj.GetComponent<SpriteRenderer>().DOColor(Color.red, 2);
        }

        gameObject.transform.DOScale(0.2f, 2);
    }
    private void CheckCautionScope()
    {
        distance = (transform.position - GuardItemObj.transform.position).magnitude;
        if (distance < CautionScope)
        { }
        if (distance > CautionScope)
        {
            // The target is a random point within half of CautionScope of the item on each axis;
            // if MoveWithPath returns zero or less the guard falls back to RandomMove.
            Vector3 tagPos = GuardItemObj.transform.position + new Vector3(Random.Range(-CautionScope / 2, CautionScope / 2), Random.Range(-CautionScope / 2, CautionScope / 2), 0);
            if (MoveWithPath(tagPos, MoveTime,MoveInterval) <= 0)
            {
                RandomMove(time, CautionScope / 6, MoveTime);
            }
        }

        if (GuardItemObj.GetComponent<Chest>().IsOpened)
        {
            // Step 1 logic stops running once Step is 2, so this assignment, and SetNextStep with
            // it, happens once.
            Step = 2;
        }
    }

    protected virtual bool CheckPlayerCautionScope()
    {
        distance = (transform.position - GameManage.Instance.player.transform.position).magnitude;

        if (distance < CautionScope)
        {
            Vector3 tagPos = GameManage.Instance.player.transform.position;
            if (MoveWithPath(tagPos, MoveTime, 0) < 0)
            {
                RandomMove(time, CautionScope / 6, MoveTime);
            }

            return true;
        }

        return false;
    }

    protected override void move()
    {
        switch (Step)
        {
            case 1:
                moveStep1();
                break;
            case 2:
                moveStep2();
                break;
            default:
                break;

        }
    }

    protected void moveStep1()
    {
        time += Time.deltaTime;
        CheckCautionScope();
        CheckPlayerCautionScope();
        // RandomMove runs every frame in step 1 in addition to the two checks above.
        RandomMove(time, CautionScope / 6, MoveTime);

    }
    protected void moveStep2()
    {
        time += Time.deltaTime;
        if (!CheckPlayerCautionScope())
        {
            RandomMove(time, CautionScope / 6, MoveTime);
        }
    }



}
