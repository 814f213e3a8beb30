/*
 * Laser trap run by a single timer each frame. The beam shows as a thin warning line, then as a
 * thick line that raycasts to Receivepoint, then switches off for FlasterOffTime seconds and
 * repeats. A ray that hits the player deals one point of armor-ignoring damage, at most once per
 * PlayerNoCheckTime seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class Laster : MonoBehaviour
{
    public LayerMask mask;
    public GameObject lineObj;
    public GameObject Receivepoint;

    /// <summary>
    /// Seconds since the last hit; Start sets it to PlayerNoCheckTime so that the first hit can
    /// land at once.
    /// </summary>
    private float checkPlayerTime;

    [SerializeField]
    private float timer;
    [SerializeField]
    private float flasterOnTime = 1.0f;
    [SerializeField]
    private float flasterOffTime = 1.0f;
    [SerializeField]
    private float flasterWarningTime = 0.1f;

    [SerializeField]
    private float playerNoCheckTime = 2.0f;

    public float FlasterOffTime { get => flasterOffTime; set => flasterOffTime = value; }
    public float FlasterOnTime { get => flasterOnTime; set => flasterOnTime = value; }
    public float FlasterWarningTime { get => flasterWarningTime; set => flasterWarningTime = value; }
    public float PlayerNoCheckTime { get => playerNoCheckTime; set => playerNoCheckTime = value; }

    void Start()
    {
        checkPlayerTime = PlayerNoCheckTime;
    }

    void Update()
    {
        LasterControl();
    }

    private void LasterControl()
    {
        // Trace with the defaults (warning 0.1, on 1.0, off 1.0): from 0 to 0.1 the line is thin,
        // from 0.1 to 1.0 thick and damaging, and past 1.0 it hides and timer drops to -1.0,
        // climbing back to 0 while dark.
        timer += Time.deltaTime;
        checkPlayerTime += Time.deltaTime;
        if (timer >= 0f && timer <= FlasterWarningTime)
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
        else if(timer>FlasterOnTime)
        {
            lineObj.SetActive(false);
            // A negative reset makes the dark phase last FlasterOffTime before the warning window
            // at 0 comes round again.
            timer = -FlasterOffTime;
        }
        else if (timer < 0)
        {
        }
    }

    private void SetLineReceivepoint()
    {
        var dis=Receivepoint.transform.position - this.transform.position;
        // Only the end point is set, as the offset from this object to Receivepoint.
        lineObj.GetComponent<LineRenderer>().SetPosition(1, dis);
    }

    private void Raycast()
    {
        
            // The ray ends at Receivepoint and sees only layers in mask; the first collider hit
            // counts, so anything in front of the player blocks the beam.
            RaycastHit2D hit2D = Physics2D.Raycast(this.transform.position, Receivepoint.transform.position - this.transform.position, (Receivepoint.transform.position - this.transform.position).magnitude,mask);
            if (hit2D.collider != null && hit2D.collider.name == "player" && checkPlayerTime>playerNoCheckTime)
            {
            checkPlayerTime = 0f;
                GameManage.Instance.player.HurtWithOutArmor(1);
            }
    }
}
