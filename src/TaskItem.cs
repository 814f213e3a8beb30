/*
 * Displays one active task as a UI row and moves it through three states: running, completed and
 * failed. Start caches the count, writes the title, progress and reward text, and starts the
 * Progress coroutine. Each frame while running, the row refreshes its progress text when the
 * shared Task count changes and switches to completed once the target is met. For timed tasks the
 * coroutine marks the task completed or failed when time runs out. Clicking the button claims the
 * reward through TaskManage or just removes the row, depending on the state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 任务条目
/// </summary>
public class TaskItem : MonoBehaviour
{
    /// <summary>
    /// Task this row watches; TaskManage increments its TargetNum_curr directly, and the row
    /// notices the change by polling each frame.
    /// </summary>
    public Task task;
    /// <summary>
    /// 滑动条
    /// </summary>
    public Image mask;
    /// <summary>
    /// 任务完成按钮文本
    /// </summary>
    public Text btnText;
    /// <summary>
    /// 任务标题
    /// </summary>
    public Text TaskTitle;
    /// <summary>
    /// 任务进度
    /// </summary>
    public Text TaskProgress;
    /// <summary>
    /// 任务奖励
    /// </summary>
    public Text TaskReward;
    /// <summary>
    /// 目标计数
    /// </summary>
    private float TargetNum_curr_last;
    /// <summary>
    /// 任务状态
    /// 1、任务进行中
    /// 2、任务完成
    /// 3、任务失败
    /// </summary>
    private int TaskStatus=1;
    /// <summary>
    /// 启动
    /// </summary>
    void Start()
    {
        // Caching the count here means later frames rewrite the progress text only after the count
        // actually changes.
        TargetNum_curr_last = task.TargetNum_curr;
        SetTaskShow();
        StartCoroutine(Progress());
    }
    /// <summary>
    /// 帧函数
    /// </summary>
    void Update()
    {
        UpdateTaskProgress();
    }
    /// <summary>
    /// 更新任务目标计数
    /// </summary>
    private void UpdateTaskProgress()
    {
        if (TaskStatus==1)
        {
            if (TargetNum_curr_last != task.TargetNum_curr)
            {
                TaskProgress.text = "(" + task.TargetNum_curr + "/" + task.TargetNum + ")";
                TargetNum_curr_last = task.TargetNum_curr;
            }
            // Only the running state is checked, so a completed or failed row stops reacting to
            // further counts. Example: with TargetNum 5, the count going from 4 to 5 changes the
            // text to (5/5) and sets completed in the same frame.
            if (task.TargetNum_curr >= task.TargetNum)
            {
                SetTaskProgressStatus(2);
            }
        }
    }
    /// <summary>
    /// 设置任务展示
    /// </summary>
    private void SetTaskShow()
    {
        string title = string.Empty;
        switch (task.TaskType1)
        {
            case Task.TaskType.Kill:
                title += "击杀";
                break;
            case Task.TaskType.Collect:
                title += "收集";
                break;
            default:
                title += string.Empty;
                break;
        }

        if (task.TargetNames.Count > 0)
        {
            // Title example: Kill, names [Wolf], types [Beast, Bird] and TargetNum 3 give
            // 击杀Wolf、Beast等3; the separator follows the first name even when no type comes after
            // it.
            title += task.TargetNames[0] + "、";
        }

        if (task.TargetTypes.Count > 0)
        {
            title +=  task.TargetTypes[0] ;
        }

        if (task.TargetNames.Count >1 || task.TargetTypes.Count > 1)
        {
            title += "等";
        }
        title += task.TargetNum;

        TaskTitle.text = title;
        TaskProgress.text = "(" + task.TargetNum_curr + "/" + task.TargetNum + ")";

        string reward = string.Empty;
        switch (task.RewardType1)
        {
            case RewardManage.RewardType.Give:
                reward += "给与";
                break;
            case RewardManage.RewardType.Rune:
                reward += "技能";
                break;
            case RewardManage.RewardType.Title:
                reward += "称号";
                break;
            default:
                reward += string.Empty;
                break;
        }
        reward += task.RewardName;
        // Reward example: Title, name Hero and amount 1 give 称号Hero1个; a reward type not listed
        // adds no leading word.
        reward += task.RewardNum + "个";
        TaskReward.text = reward;
    }
    /// <summary>
    /// 设置任务的状态
    /// </summary>
    /// <param name="_TaskStatus"></param>
    private void SetTaskProgressStatus(int _TaskStatus)
    {
        // The state is stored even for values outside 1 to 3, but in that case the button text is
        // left unchanged.
        TaskStatus = _TaskStatus;
        switch (_TaskStatus)
        {
            case 1:
                btnText.text = "任务进行中";
                btnText.color = Color.red;
                break;
            case 2:
                btnText.text = "任务完成";
                btnText.color = Color.green;
                break;
            case 3:
                btnText.text = "任务失败";
                btnText.color = Color.red;
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 进度条更新
    /// </summary>
    /// <returns></returns>
    IEnumerator Progress()
    {
        if(task.IsTimelimit)
        {
            // timePassed starts one frame ahead of progress, so the timeout test fires on the last
            // pass of the loop and possibly the one before.
            float timePassed = Time.deltaTime;
            // With LimitTime 180, each frame adds deltaTime/180 to progress, so the bar fills
            // linearly over 180 seconds.
            float rate = 1 / task.LimitTime;//进度条前进率  
            float progress = 0;//进度条显示进度  

            while (progress < 1)
            {
                //进度条显示  
                mask.fillAmount = Mathf.Lerp(0, 1, progress);
                //计时器前进和计时  
                progress += rate * Time.deltaTime;
                timePassed += Time.deltaTime;
                // On timeout the count decides the result: met means completed, otherwise failed.
                // The coroutine sets this directly, even over a running state.
                if(task.LimitTime-timePassed<0)
                {
                    if (task.TargetNum_curr >= task.TargetNum)
                    {
                        SetTaskProgressStatus(2);
                    }
                    else
                    {
                        SetTaskProgressStatus(3);
                    }
                }
                yield return null;
            }
        }
    }
    /// <summary>
    /// 点击任务按钮
    /// </summary>
    public void OnClickTaskButton()
    {
        switch (TaskStatus)
        {
            case 1:
                break;
            case 2:
                // Completed rows grant their reward through the TaskManage on the GameManage
                // instance before being destroyed; failed rows are only destroyed, and running
                // rows ignore clicks.
                GameManage.Instance.GetComponent<TaskManage>().CreateReward(task);
                Destroy(gameObject);
                break;
            case 3:
                Destroy(gameObject);
                break;
            default:
                break;
        }
    }
}
