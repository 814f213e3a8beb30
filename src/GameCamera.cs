/*
 * Makes the game camera trail the player from ten units back on z, and lets callers shake it.
 * Following stops while a shake tween plays, and Update resumes it once the tween finishes.
 */
using UnityEngine;
using DG.Tweening;

public class GameCamera : MonoSingletonBase<GameCamera>
{
    public float speed = 10;
    Tweener tweener;
    bool isFllowPlayer = true;

    public bool IsFllowPlayer
    {
        get
        {
            return isFllowPlayer;
        }

        set
        {
            isFllowPlayer = value;
        }
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if ((tweener == null || !tweener.IsPlaying()))
        {
            IsFllowPlayer = true;
        } 
        if (IsFllowPlayer)
        {
            if(GameManage.Instance.player != null)
            {
                Vector3 playerPos = (GameManage.Instance.player.transform.position + new Vector3(0, 0, -10));
                // Lerp closes a fixed share of the gap each frame. With speed 10 at 60 frames per
                // second, the camera moves about a sixth of the remaining distance per frame.
                transform.position = Vector3.Lerp(transform.position, playerPos, speed * Time.deltaTime);
            }
            
        }
    }

    public void ShakeCamera(float shakeRange)
    {
        isFllowPlayer = false;
        tweener = transform.DOShakePosition(1, new Vector3(shakeRange, shakeRange, 0), 10, 90, false, true);
    }
}
