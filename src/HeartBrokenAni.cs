using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HeartBrokenAni : MonoBehaviour
{
    public Animator ani;

    // Use this for initialization
    void Start ()
    {
        // The player must exist when this component starts.
        GameManage.Instance.player.OnHeartChangeNotify += OnHeartChange;
    }

    // Update is called once per frame
    void Update ()
    {

    }
    /// <summary>
    /// The sign of the change picks the animation: negative plays HeartBroken, positive plays
    /// AddHeart, zero plays nothing.
    /// </summary>
    private void OnHeartChange(int _HeartNum)
    {
        
        if (_HeartNum<0)//掉血动画
        {
            
            ani.SetTrigger("HeartBroken");
            return;
        }
         if(_HeartNum>0)//加血动画
        {
            ani.SetTrigger("AddHeart");
            return;
        }
    }
}
