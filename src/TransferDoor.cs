using DG.Tweening;
using UnityEngine;

public class TransferDoor : MonoBehaviour
{
    public GameObject cpObj;

    public GameObject[] gameObjects;

    void Start()
    {
        for (int i = 0; i < gameObjects.Length; i++)
        {
            float delayTime = 0.5f + 0.25f * i;
            // Each object shrinks to scale 0.1 over one second, snaps back and repeats forever (-1
            // loops), starting a quarter second after the one before.
            gameObjects[i].transform.DOScale(0.1f, 1f).SetLoops(-1,LoopType.Restart).SetDelay(delayTime);
        }
    }

    void Update()
    {

    }
}
