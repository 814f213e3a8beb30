/*
 * Runs a timed bomb: a counter grows each frame, and when it reaches delay_time the bomb explodes.
 * Exploding hides the bomb and its range sprite, swaps the flame effect for the blast effect,
 * plays a sound, damages colliders inside Harm_range, and removes the object three seconds later.
 */
using UnityEngine;
using DG.Tweening;

public class Bomb : MonoBehaviour {
    public ParticleSystem fx_bomb;
    public ParticleSystem fx_flame;
    public GameObject exploreRangeSprite;
    [SerializeField] private float harm;
    [SerializeField] private float harm_range;
    [SerializeField] private float delay_time;
    [SerializeField] private bool isHarmToPlayer;
    [SerializeField] private bool isHarmToBuilding;
    [SerializeField] private float timer;
    private bool isExplode;

    Tweener tweener_color;

    public float Harm {
        get {
            return harm;
        }

        set {
            harm = value;
        }
    }

    public float Harm_range
    {
        get
        {
            return harm_range;
        }

        set
        {
            harm_range = value;
        }
    }

    // Use this for initialization
    void Start () {
        // The blast effect is held paused until Explode plays it. Meanwhile the sprite pulses
        // toward red every 0.2 seconds, looping with no end.
        fx_bomb.Pause();
        tweener_color = gameObject.GetComponent<SpriteRenderer>().DOColor(Color.red, 0.2f).SetLoops(-1, LoopType.Yoyo);
    }
	
	// Update is called once per frame
	void Update () {
        CheckDelaytime();
    }

    void CheckDelaytime()
    {
        timer += Time.deltaTime;
        // timer keeps growing past delay_time, so isExplode stops later frames from exploding
        // again. With delay_time 2, the first frame whose running total reaches 2 seconds fires.
        if (timer >= delay_time && !isExplode)
        {
            isExplode = true;
            Explode();
        }
    }
    public void Explode()
    {
        tweener_color.Pause();
        gameObject.GetComponent<SpriteRenderer>().color = Color.clear;
        exploreRangeSprite.GetComponent<SpriteRenderer>().color = Color.clear;
        fx_flame.Stop();
        fx_bomb.Play();
        SoundManage.Instance.PlayOnceSoundWithPoint(SoundManage.SoundTypeEnum.Explode,this.transform.position, 0.8f);
        CheckHarmOverlapCircle();
        // The delay keeps the object alive so the blast particles can play after the sprites are
        // cleared.
        Destroy(this.gameObject,3);
    }
    void CheckHarmOverlapCircle()
    {
        // At most ten colliders are gathered, and any further ones in the circle take no damage.
        // Enemy-tagged hits lose Harm from their SoldierBase HP, and the player is hurt only when
        // isHarmToPlayer is set.
        Collider2D[] colliders = new Collider2D[10];
        int intOverlapNums = Physics2D.OverlapCircleNonAlloc(transform.position, Harm_range, colliders);
        if (intOverlapNums > 0)
        {
            for (int i = 0; i < (intOverlapNums > colliders.Length ? colliders.Length : intOverlapNums); i++)
            {
                if (colliders[i].tag == "Enemy"  && colliders[i].gameObject!=null)
                {
                    colliders[i].gameObject.GetComponent<SoldierBase>().HP -= Harm;
                }
                if (colliders[i].name == "player" && isHarmToPlayer)
                {
                    GameManage.Instance.player.Hurt(Harm);
                }

            }
        }
    }
}
