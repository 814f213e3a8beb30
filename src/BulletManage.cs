/*
 * Spawns named bullets for any caller through a singleton. It finds the first template in
 * GameManage's bulletTemps whose BulletName matches, creates it under the scene object named
 * Bullets, then sets its angles and speed.
 */
using DG.Tweening;
using UnityEngine;

public class BulletManage : MonoSingletonBase<BulletManage>
{
    // Use this for initialization
    void Start()
    {

	}
	
	// Update is called once per frame
	void Update () {
		
	}
    public void CreateBullet(string bulletName, Vector3 createPos,Vector3 createAngle,float speed)
    {
        GameObject g = MonoSingletonBase <GameManage>.Instance.bulletTemps.Find(x=>x.GetComponent<Bullet>().BulletName == bulletName);
        // A name with no matching template spawns nothing.
        if(g!=null)
        {
            Transform bullets = GameObject.Find("Bullets").transform;
            GameObject bullets_g = Instantiate(g, createPos, Quaternion.identity, bullets);
            // Bullet.Move reads these angles every frame to pick its heading.
            bullets_g.transform.localEulerAngles = createAngle;
            bullets_g.GetComponent<Bullet>().speed=speed;
        }
        
    }
}
