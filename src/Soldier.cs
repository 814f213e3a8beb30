/*
 * Wandering enemy that moves only while the player is within 5 units, going straight along a
 * random heading and reversing it each time MoveTime seconds have built up.
 */
using UnityEngine;


public class Soldier : SoldierBase
{

    protected float time;
    public bool isBroken;

    // Start is called before the first frame update
    void Start()
    {
        // Seeded from a fresh Guid so soldiers spawned in the same frame get different headings.
        System.Random rd = new System.Random(System.Guid.NewGuid().GetHashCode());
        direction = rd.Next(360);
        enemyName = "Soldier";
        
    }

    // Update is called once per frame
    public virtual void Update()
    {
        CheckPlayerDistance();
    }
    private void CheckPlayerDistance()
    {
        if ((transform.position - GameManage.Instance.player.transform.position).magnitude < 5)
        {
            move();
        }
        else
        {

        }
    }

    protected virtual void move()
    {
        time += Time.deltaTime;
        if (time > MoveTime)
        {
            direction += 180;
            time = 0;
        }
        // Heading is in degrees; e.g. direction 90 and MoveSpeed 0.8 give (0, 0.8) units per
        // second, and after a flip 270 gives (0, -0.8).
        float xSpeed = MoveSpeed * Mathf.Cos(direction * Mathf.Deg2Rad);
        float ySpeed = MoveSpeed * Mathf.Sin(direction * Mathf.Deg2Rad);
        transform.position += new Vector3(xSpeed, ySpeed, 0) * Time.deltaTime;
    }
}
