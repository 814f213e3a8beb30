/*
 * An altar sprite pulses between its starting color and targetColor while the player is within 3
 * units and uses remain, and copies its own sprite color onto its child sprites whenever that
 * color changes. While the player stays in its trigger it spins, starts spell 1 through the game
 * manager's spell book once, and after the stay passes that spell's cast time it shows the rune
 * panel, registers itself as the current altar and stops casting. Leaving the trigger resets the
 * visit state and hides the panel. SetUsedAltar spends a use; at zero the pulse stops and the
 * sprite takes UsedColor.
 */
using UnityEngine;
using DG.Tweening;

public class Altar : MonoBehaviour
{

    /// <summary>
    /// Set once a stay has completed, so the panel is not opened again until the player leaves the
    /// trigger.
    /// </summary>
    bool isStaying = false;
    public float StayTime = 0;
    /// <summary>
    /// Guards CastSpedd(1) so it runs once per visit rather than on every physics step.
    /// </summary>
    bool isSpelling = false;

    [SerializeField]
    int useTimes = 1;
    /// <summary>
    /// Last sprite color seen, so the children are recolored only on frames where the tween has
    /// changed it.
    /// </summary>
    Color lastColor;
    public Color targetColor;
    public Color UsedColor;
    [SerializeField]
    float direction = 0;
    Tweener tweener;

    public float direcSpeed = 5;

    // Start is called before the first frame update
    void Start()
    {
        lastColor = this.GetComponent<SpriteRenderer>().color;
      

        // An endless yoyo tween with a 1-second leg; CheckPlayerDistance plays or pauses it every
        // frame depending on the player's distance.
        tweener = this.GetComponent<SpriteRenderer>().DOColor(targetColor, 1).SetLoops(-1, LoopType.Yoyo);



    }

    // Update is called once per frame
    void Update()
    {

        CheckPlayerDistance();

        AutoSetChildColor();

    }



    void CheckPlayerDistance()
    {
        if ((this.transform.position - GameManage.Instance.player.transform.position).magnitude < 3)
        {
            if (!tweener.IsPlaying() && useTimes > 0)
            {
                tweener.Play();
            }
        }
        else
        {
            if (tweener != null || tweener.IsPlaying())
            {
                tweener.Pause();
            }
        }


    }

   

    protected void AutoSetChildColor()
    {
        if (lastColor != this.GetComponent<SpriteRenderer>().color)
        {
            lastColor = this.GetComponent<SpriteRenderer>().color;

            // GetComponentsInChildren also returns this object's own renderer, which simply
            // receives its current color.
            SpriteRenderer[] rs = this.GetComponentsInChildren<SpriteRenderer>();
            foreach (var item in rs)
            {
                item.color = this.GetComponent<SpriteRenderer>().color;
            }
        }
    }

    public void SetUsedAltar()
    {
        // Goes through the property so the used-up handling below runs.
        UseTimes = UseTimes - 1;
    }
    public int UseTimes
    {
        get
        {
            return useTimes;
        }
        set
        {
            useTimes = value;
            // Uses `<= 0`, so further decrements keep reapplying the used state.
            if (useTimes <= 0)
            {
                tweener.Pause();
                GameManage.Instance.checkRuneControl.isShowRunePanel = false;
                this.GetComponent<SpriteRenderer>().color = UsedColor;
            }
        }
    }


    private void OnTriggerStay2D(Collider2D other)
    {
       


        if (other.gameObject.name.Contains("player")&&UseTimes>0)
        {
            Turn();

            if (!isSpelling)
            {
                isSpelling = true;
                GameManage.Instance.spellBook.CastSpedd(1);
            }

            // Each physics step adds its step time. For example, with a cast time of 2, the panel
            // opens on the first step at which the sum exceeds 2.
            StayTime = StayTime + Time.deltaTime;

            if (StayTime > GameManage.Instance.spellBook.GetCastTime(1) && !isStaying)
            {
                isStaying = true;
                StayTime = 0; 
                    GameManage.Instance.checkRuneControl.isShowRunePanel = true;
                GameManage.Instance.Altar_Curr = this.gameObject;
                    GameManage.Instance.spellBook.StopCasting();
                
            }
        }

        
    }

    protected void Turn()
    {
        // The angle grows by direcSpeed degrees per second; the default 5 turns the altar 5
        // degrees a second, and the negative z makes the turn clockwise.
        direction = direction + Time.deltaTime * direcSpeed;

        this.transform.localEulerAngles = new Vector3(0, 0, -direction);
    }


    private void OnTriggerExit2D(Collider2D other)
    {

        if (other.gameObject.name.Contains("player"))
        {
           
                StayTime = 0;
                isStaying = false;
                isSpelling = false;

            // The panel flag is cleared only when a CheckRuneControl instance exists.
            if (CheckRuneControl.Instance != null)
            {
                CheckRuneControl.Instance.isShowRunePanel = false;
            }
            GameManage.Instance.spellBook.StopCasting();
        }

    }



}
