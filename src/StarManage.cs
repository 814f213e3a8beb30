/*
 * Collectible star that the player picks up by touching it. Each frame it enables its Animator
 * only while the player is within 3 world units. On trigger contact with an object named exactly
 * player, it plays the pickup sound and destroys itself. A protected Move helper tweens the star
 * to a random point 10 units away.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class StarManage : MonoBehaviour
{
    public StarType startype;
    public string Type = "Star";
    public event GetStarNotify OnGetStarNotify;

    public delegate void GetStarNotify(int starNum);

    public enum StarType
    {
        Star1 = 1,
        Star2 = 3,
        Star3 = 9,
        Star4 = 27
    }

    // Start is called before the first frame update
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        CheckPlayerDistance();
    }

    private void CheckPlayerDistance()
    {
        if((transform.position-GameManage.Instance.player.transform.position).magnitude < 3)
        {
            gameObject.GetComponent<Animator>().enabled = true;
        }
        else
        {
            gameObject.GetComponent<Animator>().enabled = false;
        }
    }

    protected void Move()
    {
        // Seeding from a fresh GUID hash gives each call its own seed, so calls made in quick
        // succession are unlikely to share an angle.
        var r = new System.Random(Guid.NewGuid().GetHashCode());
        // Next(360) gives a whole degree from 0 to 359; e.g. 90 yields an offset of (0, 10).
        float angle = r.Next(360);       //获取0°-360°的随机角度
        float x = 10 * Mathf.Cos(angle * Mathf.Deg2Rad);      //sin、cos运算传入弧度值
        float y = 10 * Mathf.Sin(angle * Mathf.Deg2Rad);

        Vector3 v = transform.position + new Vector3(x, y, 0);      //圆上位置加上自身位置获取随机点
        transform.DOMove(v, 0.5f);       //使用DOTween移动到随机点
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log("Trigger：" + other.gameObject.name +" by "+ gameObject.name + " time: " + Time.time);
        // Matching is by GameObject name, so a player object with any other name never collects
        // stars.
        if (other.gameObject.name == "player")
        {
            SoundManage.Instance.PlayOnceSound(SoundManage.SoundTypeEnum.GetItem);
            Destroy(gameObject);
            if (OnGetStarNotify != null)
            {
            }
        }

    }
}
