/*
 * Serializable data record for one task, edited in the Unity inspector and kept in the task book
 * that TaskManage searches by TaskId. It holds what to count (Kill or Collect, target names and
 * types, current and required counts), an optional time limit and the reward to grant. TaskManage
 * raises TargetNum_curr as matching events arrive. TaskItem reads the same fields to build its
 * labels and to decide completion or failure. The properties only get and set their fields,
 * without any checks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 任务
/// </summary>
[System.Serializable]
public class Task
{
    /// <summary>
    /// 任务类型--击杀，收集
    /// </summary>
    [SerializeField]
    public enum TaskType
    { 
        /// <summary>
        /// Values start at 1, so an unset value of 0 matches neither name; in that case TaskItem
        /// adds no type word to the title.
        /// </summary>
        Kill=1,
        Collect=2,
    }
    /// <summary>
    /// 任务ID
    /// </summary>
    [SerializeField]
    private string taskId;
    public string TaskId
    {
        get
        {
            return taskId;
        }
        set
        {
            taskId = value;
        }
    }
    /// <summary>
    /// 任务标题
    /// </summary>
    [SerializeField]
    private string taskName;
    public string TaskName
    {
        get
        {
            return taskName;
        }
        set
        {
            taskName = value;
        }
    }
    /// <summary>
    /// 任务信息
    /// </summary>
    [SerializeField]
    private string taskInfo;
    public string TaskInfo
    {
        get
        {
            return taskInfo;
        }
        set
        {
            taskInfo = value;
        }
    }
    /// <summary>
    /// 任务类型
    /// </summary>
    [SerializeField]
    private TaskType taskType;
    public TaskType TaskType1
    {
        get
        {
            return taskType;
        }
        set
        {
            taskType = value;
        }
    }
    /// <summary>
    /// 是否有时间限制
    /// </summary>
    [SerializeField]
    private bool isTimelimit;
    public bool IsTimelimit
    {
        get
        {
            return isTimelimit;
        }
        set
        {
            isTimelimit = value;
        }
    }
    /// <summary>
    /// 限时时间
    /// </summary>
    [SerializeField]
    private float limitTime=180;
    /// <summary>
    /// Seconds allowed when IsTimelimit is set; TaskItem's progress bar fills over exactly this
    /// span, 180 s by default.
    /// </summary>
    public float LimitTime
    {
        get
        {
            return limitTime;
        }
        set
        {
            limitTime = value;
        }
    }
    /// <summary>
    /// 滑动条
    /// </summary>
    [SerializeField]
    private Image mask;
    public Image Mask
    {
        get { return mask; }
        set { mask = value; }
    }
    /// <summary>
    /// TargetNames
    /// </summary>
    [SerializeField]
    private List<string> targetNames;
    /// <summary>
    /// Names compared against a dead or received object's name. TaskItem shows only the first one
    /// and appends a marker when there is more than one. This must be a non-null list, because its
    /// Count is read directly.
    /// </summary>
    public List<string> TargetNames
    {
        get
        {
            return targetNames;
        }
        set
        {
            targetNames = value;
        }
    }
    /// <summary>
    /// TargetTypes
    /// </summary>
    [SerializeField]
    private List<string> targetTypes;
    /// <summary>
    /// Types compared against a dead or received object's type; the same display and non-null rules
    /// as TargetNames apply.
    /// </summary>
    public List<string> TargetTypes
    {
        get
        {
            return targetTypes;
        }
        set
        {
            targetTypes = value;
        }
    }
    /// <summary>
    /// 目标计数
    /// </summary>
    [SerializeField]
    private float targetNum_curr;
    /// <summary>
    /// Raised by 1 for each matching kill and by the received amount for each matching pickup;
    /// completion is reached once it is at least TargetNum, so overshooting still counts.
    /// </summary>
    public float TargetNum_curr
    {
        get
        {
            return targetNum_curr;
        }
        set
        {
            targetNum_curr = value;
        }
    }
    /// <summary>
    /// 目标数量
    /// </summary>
    [SerializeField]
    private float targetNum;
    public float TargetNum
    {
        get
        {
            return targetNum;
        }
        set
        {
            targetNum = value;
        }
    }

    /// <summary>
    /// RewardType
    /// </summary>
    [SerializeField]
    private RewardManage.RewardType rewardType;
    public RewardManage.RewardType RewardType1
    {
        get
        {
            return rewardType;
        }
        set
        {
            rewardType = value;
        }
    }
    /// <summary>
    /// RewardName
    /// </summary>
    [SerializeField]
    private string rewardName;
    public string RewardName
    {
        get
        {
            return rewardName;
        }
        set
        {
            rewardName = value;
        }
    }
    /// <summary>
    /// RewardNum
    /// </summary>
    [SerializeField]
    private float rewardNum;
    public float RewardNum
    {
        get
        {
            return rewardNum;
        }
        set
        {
            rewardNum = value;
        }
    }
}
