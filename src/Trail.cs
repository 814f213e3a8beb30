using System.Collections.Generic;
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
    // One timer for each collider on the patch.
    Dictionary<Collider2D, float> timers = new Dictionary<Collider2D, float>();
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
        // Each collider keeps its own timer, so every target takes one tick per HarmInterval.
        timers.TryGetValue(collision, out float timer);
        timer += Time.deltaTime;
        timers[collision] = timer;
        if (timer > HarmInterval)
        {
            timers[collision] = 0;
            if (collision.gameObject.tag == "Enemy")
            {
                // As with bullets, enemy trails spare enemies and player trails spare the player.
                if (BulletTypeEnum != Bullet.BulletTypeEnum.Enemy)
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
