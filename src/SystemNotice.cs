/*
 * Shows queued system messages one at a time on a panel that fades in and out. Callers only add
 * text through ShowSystemNotice. Each frame Update checks the queue and fades the panel's Image in
 * while anything is waiting. It starts the next message once the previous DOTween sequence has
 * stopped, and FlyTo builds that sequence. The panel fades out only when the queue is empty and
 * the last sequence is done, and isShowPanel makes sure each fade starts once rather than every
 * frame.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏系统消息
/// </summary>
public class SystemNotice : MonoSingletonBase<SystemNotice>
{
    public Text noticeText;

    /// <summary>
    /// Colour the panel's Image fades to when messages appear; the hidden colour is always fully
    /// transparent white.
    /// </summary>
    public Color panelShowColoe;

    /// <summary>
    /// Sequence of the message now on screen; null or not playing means the text is free for the
    /// next message.
    /// </summary>
    private Sequence mysequence;

    private Tweener panelColorTn;

    private Queue noticeQueue = new Queue();

    /// <summary>
    /// Text position captured in Start; each message is put back here before it flies, because the
    /// previous sequence leaves the text 100 units higher.
    /// </summary>
    private Vector3 textRectPos;

    private bool isShowPanel = true;

    // Start is called before the first frame update
    void Start()
    {
        noticeText.color = new Color(1, 1, 1, 0);
        gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        textRectPos = noticeText.rectTransform.localPosition;
        isShowPanel = false;
    }

    // Update is called once per frame
    void Update()
    {
        UpdateQueueShow();
    }
    /// <summary>
    /// 更新队列信息
    /// </summary>
    private void UpdateQueueShow()
    {
        if (noticeQueue.Count > 0)
        {
            SetPanelShow(true);
            if (mysequence == null || !mysequence.IsPlaying())
            {
                noticeText.rectTransform.localPosition = textRectPos;
                noticeText.text = (string)noticeQueue.Dequeue();
                FlyTo(noticeText);
            }
        }
        else
        {
            SetPanelShow(false);
        }
    }
    /// <summary>
    /// 设置面板显示隐藏
    /// </summary>
    /// <param name="isToShow"></param>
    private void SetPanelShow(bool isToShow)
    {
        if (isToShow)
        {
            if (!isShowPanel)
            {
                isShowPanel = true;
                if (panelColorTn != null && panelColorTn.IsPlaying())
                {
                    // Finishing a running fade first snaps it to its end, so the new fade starts
                    // from a settled colour instead of competing with the old tween.
                    panelColorTn.Complete();
                }
                panelColorTn = gameObject.GetComponent<Image>().DOColor(panelShowColoe, 1f);
            }
        }
        else
        {
            // The panel stays visible while the last message is still flying, even when the queue
            // is already empty.
            if (isShowPanel && (mysequence == null || !mysequence.IsPlaying()))
            {
                isShowPanel = false;
                if (panelColorTn != null && panelColorTn.IsPlaying())
                {
                    panelColorTn.Complete();
                }
                panelColorTn = gameObject.GetComponent<Image>().DOColor(new Color(1, 1, 1, 0f), 1f);
            }
        }
    }
    /// <summary>
    /// 展示文本信息
    /// </summary>
    /// <param name="_noticeText"></param>
    public void ShowSystemNotice(string _noticeText)
    {
        noticeQueue.Enqueue(_noticeText);
    }
    /// <summary>
    /// 弹出文本
    /// </summary>
    /// <param name="graphic"></param>
    public void FlyTo(Graphic graphic)
    {
        RectTransform rectTransform = graphic.rectTransform;

        //文字颜色透明
        var color = graphic.color;
        color.a = 0;
        graphic.color = color;

        //运动序列
        mysequence = DOTween.Sequence();

        //两段向上移动
        Tweener tweener1 = rectTransform.DOLocalMoveY(rectTransform.localPosition.y + 50, 0.5f);
        // Both targets are computed from the same starting y, so the second leg ends 100 above the
        // start, which is 50 above where the first leg stopped.
        Tweener tweener2 = rectTransform.DOLocalMoveY(rectTransform.localPosition.y + 100, 0.5f);

        //文本显隐
        Tweener tweener3 = graphic.DOColor(new Color(color.r, color.g, color.b, 1), 0.5f);
        Tweener tweener4 = graphic.DOColor(new Color(color.r, color.g, color.b, 0), 0.5f);

        mysequence.Append(tweener1);
        mysequence.Join(tweener3);
        // Timeline: 0.5 s rising 50 while fading in, a 2 s hold, then 0.5 s rising to +100 while
        // fading out, so each message holds the text for 3 s.
        mysequence.AppendInterval(2);
        mysequence.Append(tweener2);
        mysequence.Join(tweener4);
    }
}
