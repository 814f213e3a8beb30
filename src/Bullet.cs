/*
 * Moves a bullet in a straight line set by its own z rotation, and destroys it when it hits walls
 * or the side it targets. Its type decides which hits end it: player bullets pass through the
 * player, enemy bullets pass through Enemy-tagged objects, and other types stop on both.
 */
using UnityEngine;
using DG.Tweening;

public class Bullet : MonoBehaviour {
    [SerializeField] private BulletTypeEnum bulletType;
    [SerializeField] private string bulletName;
    public float speed;
    public float direction;
    [SerializeField] private bool isColorEffect;
    [SerializeField] private Color effectColor;
    [SerializeField] private float harm=1;

    public float Harm {
        get {
            return harm;
        }

        set {
            harm = value;
        }
    }

    public BulletTypeEnum BulletType
    {
        get
        {
            return bulletType;
        }

        set
        {
            bulletType = value;
        }
    }

    public string BulletName
    {
        get
        {
            return bulletName;
        }

        set
        {
            bulletName = value;
        }
    }

    public bool IsColorEffect
    {
        get
        {
            return isColorEffect;
        }

        set
        {
            isColorEffect = value;
        }
    }

    // Use this for initialization
    void Start () {
        SetEffect();
    }
	
	// Update is called once per frame
	void Update () {
        Move();
	}
    void Move()
    {
        // Direction is recomputed every frame from the rotation, so setting direction directly
        // does not last. At z 90 the angle is 270, which gives a velocity of (0, -speed), straight
        // down. Multiplying by deltaTime makes speed a rate in units per second.
        direction = this.transform.localEulerAngles.z+180;
        float sX = speed * Mathf.Cos(direction * Mathf.Deg2Rad);
        float sY = speed * Mathf.Sin(direction * Mathf.Deg2Rad);
        this.transform.position += new Vector3(sX, sY, 0) * Time.deltaTime;
        Destroy(this.gameObject, 3);
    }
    void SetEffect()
    {
        if (IsColorEffect)
        {
            // The color swings to effectColor and back every 0.25 seconds, looping with no end.
            gameObject.GetComponent<SpriteRenderer>().DOColor(effectColor, 0.25f).SetLoops(-1,LoopType.Yoyo);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log("Bullet-Trigger：" + other.gameObject.name + " by " + this.gameObject.name + " time: " + Time.time);
        if (other.gameObject.name == "player" && BulletType != BulletTypeEnum.Player)
        {
            Destroy(this.gameObject);
        }
        if (other.gameObject.tag == "Wall")
        {
            Destroy(this.gameObject);
        }
        if (other.gameObject.tag == "Enemy" && BulletType!= BulletTypeEnum.Enemy)
        {
            Destroy(this.gameObject);
        }
    }
    public enum BulletTypeEnum
    {
        Enemy,
        Player,
        All,
        Bleed,
    }
}
