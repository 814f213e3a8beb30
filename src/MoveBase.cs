/*
 * Moves this object's transform along a list of grid nodes with DOTween, one linear tween per
 * node. A caller invokes MoveWithPath repeatedly and it acts only while no tween is playing: it
 * requests a path, starts the tween to the next node, or, past the last node, resets the path
 * state and optionally starts WaitSeconds. WaitSeconds clears IsWaitCoroutineComplete for the
 * delay and sets it again afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;

using GridClass;

using UnityEngine;
public class MoveBase : MonoBehaviour
{
    [SerializeField]
    private float moveInterval = 0.3f;
    private Tweener tweener;
    private List<NodeItem> movePathList;
    /// <summary>
    /// Index of the next node to tween to, advanced as each segment starts.
    /// </summary>
    private int currMovePathIndex;
    private bool isDoPathing;
    /// <summary>
    /// Starts true, so no wait counts as pending before WaitSeconds first runs.
    /// </summary>
    private bool isWaitCoroutineComplete = true;

    public List<NodeItem> MovePathList { get => movePathList; set => movePathList = value; }
    public int CurrMovePathIndex { get => currMovePathIndex; set => currMovePathIndex = value; }
    public bool IsDoPathing { get => isDoPathing; set => isDoPathing = value; }
    public Tweener Tweener { get => tweener; set => tweener = value; }
    public float MoveInterval { get => moveInterval; set => moveInterval = value; }
    public bool IsWaitCoroutineComplete { get => isWaitCoroutineComplete; set => isWaitCoroutineComplete = value; }


    private void Start()
    {

    }
    private void Update(){

    }
    protected void EndTweener()
    { //結束移動方法
        // Only a playing tween triggers the reset; between segments the path state is left as it
        // is.
        if (Tweener != null && Tweener.IsPlaying())
        {
            Tweener.Kill();
            CurrMovePathIndex = 0;
            IsDoPathing = false;
            MovePathList.Clear();
        }
    }

    protected void DoTweenerMove(Vector3 tagPos, float moveSpeed)
    {
        // Tween duration is distance divided by moveSpeed: 3 units at 1.5 gives a 2 second tween.
        var duration = (tagPos - transform.position).magnitude / moveSpeed;
        // A call while a tween is still running is ignored, so the current segment always finishes
        // first.
        if (Tweener == null || !Tweener.IsPlaying())
        {
            Tweener = transform.DOMove(tagPos, duration).SetEase(Ease.Linear);
        }
    }


    /// <summary>
    /// 移動至最終定點，如已到指定定點則回傳Zero
    /// </summary>
    /// <param name="targetPos"></param>
    /// <param name="moveSpeed"></param>
    protected int MoveWithPath(Vector3 targetPos, float moveSpeed , float moveOverWaitTime)
    {   
        if (Tweener == null || !Tweener.IsPlaying())
        {
            if (!IsDoPathing)
            {
                // A new path is requested only when none is being followed; an empty result
                // returns -1 and starts nothing.
                MovePathList = FindPath.Instance.FindingRoundPoint(transform.position, targetPos);
                if (MovePathList.Count > 0) { IsDoPathing = true; }
                else { return -1; }
            }

            if (IsDoPathing)
            {
                if (CurrMovePathIndex < MovePathList.Count)
                {
                    var tagPos = MovePathList[CurrMovePathIndex++].pos;
                    DoTweenerMove(tagPos, moveSpeed);
                }
                else
                {
                    CurrMovePathIndex = 0;
                    IsDoPathing = false;
                    MovePathList.Clear();
                    if (moveOverWaitTime > 0) {
                        StartCoroutine(WaitSeconds(moveOverWaitTime));
                    }
                }
            }
        }


        // Gives the full path length while following it, and 0 once the list has been cleared
        // after the last node.
        return MovePathList.Count;
    }
    /// <summary>
    /// 隨機移動用，單位秒
    /// </summary>
    protected void RandomMove(float time, float range ,float moveSpeed)
    {
        // The y offset falls in [-range, range/6], so it skews downward: range 6 gives -6 to 1.
        var r = new Vector3(UnityEngine.Random.Range(-range, range), UnityEngine.Random.Range(-range, range/6),0);
        var tagPos = transform.position + r;

        time = 0;

        // No path is followed by a half-second pause; arrival by MoveWithPath's MoveInterval one.
        if (MoveWithPath(tagPos, moveSpeed, MoveInterval) < 0) {
            StartCoroutine(WaitSeconds(0.5f));
        };
    }

    protected IEnumerator WaitSeconds(float waitTime){
        IsWaitCoroutineComplete = false;
        yield return new WaitForSeconds(waitTime);
        IsWaitCoroutineComplete = true;
    }

   
    

}
