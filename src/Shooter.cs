/*
 * Turret behaviour: while the player is within 5 units, it spins steadily and fires copies of a
 * bullet template. Update calls CheckPlayerDistance, which advances fireTimer, tries Fire and then
 * Turn. Out of range, both the timer and the rotation freeze.
 */
using UnityEngine;

public class Shooter : MonoBehaviour {
    public GameObject bulletTemplate;
    public float fireRate = 2f;
    public float bulletSpeedAddition = 0;
    public float direcSpeed = 5f;

    private float direction;
    protected float fireTimer;

    void Start() {
        // Stored negated so that Turn, which writes -direction, starts from the object's existing
        // angle.
        direction = -transform.localEulerAngles.z;
    }


    // Update is called once per frame
    public virtual void Update() {
        CheckPlayerDistance();
    }

    private void CheckPlayerDistance() {
        if ((gameObject.transform.position - GameManage.Instance.player.transform.position)
            .magnitude < 5) {
            fireTimer += Time.deltaTime;
            Fire();
            Turn();
        }
    }

    protected void Turn() {
        direction += Time.deltaTime * direcSpeed;
        transform.localEulerAngles = new Vector3(0, 0, -direction);
    }

    public void Fire() {
        // The interval is 1/fireRate seconds, so the default of 2 fires every 0.5 seconds of
        // in-range time.
        if (fireTimer > (1f / fireRate)) {
            GameObject bullet = Instantiate(bulletTemplate, transform.position, Quaternion.identity, GameObject.Find("Bullets").transform);
            bullet.transform.localEulerAngles = transform.localEulerAngles;
            var bulletMessage = bullet.GetComponent<Bullet>();
            bulletMessage.speed += bulletSpeedAddition;
            fireTimer = 0f;
            //创建子弹
            SoundManage.Instance.PlayOnceSoundWithPoint(SoundManage.SoundTypeEnum.Shoot, gameObject.transform.position);
        }
    }
}
