using UnityEngine;
using DG.Tweening;

/// <summary>
/// A damaging ground patch that ticks damage at HarmInterval and fades out after DestoryTime.
/// </summary>
public class Trail : MonoBehaviour
{
    [SerializeField]
    private string trailName;
    [SerializeField]
    private float destoryTime;
    [SerializeField]
    private float harm;
    [SerializeField]
    private Bullet.BulletTypeEnum bulletTypeEnum;
    [SerializeField]
    private Sprite sprite;
    [SerializeField]
    private Color color;
    [SerializeField]
    private float harmInterval;

    public float DestoryTime { get => destoryTime; set => destoryTime = value; }
    public float Harm { get => harm; set => harm = value; }
    public Bullet.BulletTypeEnum BulletTypeEnum { get => bulletTypeEnum; set => bulletTypeEnum = value; }
    public Sprite Sprite { get => sprite; set => sprite = value; }
    public float HarmInterval { get => harmInterval; set => harmInterval = value; }
    public string TrailName { get => trailName; set => trailName = value; }

    // Start is called before the first frame update
    void Start()
    {
        transform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.5f);
    }

    // Update is called once per frame
    void Update()
    {
        CheckDestory();
    }
    float timer;
    float timerDes;

    /// <summary>
    /// 检测毁灭
    /// </summary>
    private void CheckDestory()
    {
        timerDes += Time.deltaTime;
        // Runs every frame once expired, restarting the fade and destroy each frame until removal.
        if (timerDes > DestoryTime)
        {
            Color _color = new Color(GetComponent<SpriteRenderer>().color.r, GetComponent<SpriteRenderer>().color.g, GetComponent<SpriteRenderer>().color.b, 0);
            GetComponent<SpriteRenderer>().DOColor(_color, 1);
            Destroy(gameObject, 1);
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        // One timer is shared by all overlapping colliders, so several targets speed the tick.
        timer += Time.deltaTime;
        if (timer > HarmInterval)
        {
            timer = 0;
            if (collision.gameObject.tag == "Enemy")
            {
                // Player-made trails damage neither enemies nor the player here.
                if (BulletTypeEnum != Bullet.BulletTypeEnum.Player)
                {
                    collision.gameObject.GetComponent<SoldierBase>().HP -= harm;
                }
            }
            else if (collision.gameObject.name == "player")
            {
                if (BulletTypeEnum != Bullet.BulletTypeEnum.Player)
                {
                    GameManage.Instance.player.Hurt(harm);
                }
            }
        }
    }

   
   
}
