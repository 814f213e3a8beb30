/*
 * Minion that opens its eye by animator trigger when the player comes within CautionScope and
 * closes it when the player leaves, and chases the player only while the eye is open. Chasing
 * retargets the player's position each frame, falling back to a short RandomMove when MoveWithPath
 * returns below zero.
 */
using UnityEngine;

using DG.Tweening;
public class SoldierSir : Soldier
{
    public Animator ani;
    public float CautionScope = 1;
    public float distance;
    public float MoveToPlayerTime = 2;


    private bool isEyeOpen ;
    private Vector3 tagPos;

    // Start is called before the first frame update
    void Start()
    {
        enemyName = "SoldierSir";
        tagPos = GameManage.Instance.player.transform.position;
        time = -1;
        
    }


    // Update is called once per frame
    public override void Update()
    {
        if (IsWaitCoroutineComplete)
        {
            CheckCautionScope();

            move();
        }

    }

    private void CheckCautionScope()
    {
        distance = (transform.position - GameManage.Instance.player.transform.position).magnitude;
        // isEyeOpen makes each trigger fire once per crossing; at a distance exactly equal to
        // CautionScope neither branch runs and the eye keeps its state.
        if (distance < CautionScope && !isEyeOpen)
        {
            ani.SetTrigger("Soldier2AnimOpenEye");
            isEyeOpen = true;
        }
        if (distance > CautionScope && isEyeOpen)
        {
            ani.SetTrigger("Soldier2AnimCloseEye");
            isEyeOpen = false;
        }


    }
    protected override void move()
    {
        if (isEyeOpen)
        {
            tagPos = GameManage.Instance.player.transform.position;

            if (MoveWithPath(tagPos, MoveToPlayerTime, MoveInterval) < 0)
            {
                RandomMove(0.1f,CautionScope/6,MoveTime);
            }
        }
    }
 


    protected override void OnCollisionStay2D(Collision2D other)
    {
        if (other.gameObject.tag == "Player")
        {
        }
        else if (other.gameObject.tag == "Enemy")
        {
        }

    }
}
