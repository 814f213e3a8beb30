/*
 * Creates task rows, counts game events toward them and toggles the task panel. Start subscribes
 * to the game statistics death and pickup events. Each event walks every row under taskItemGrid
 * and raises the shared Task count of the rows whose type, target type or target name matches.
 * CreateTask builds rows from the task book by id. Completed rows call back into CreateReward,
 * which hands their reward type, name and amount to RewardManage.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 任务管理
/// </summary>
public class TaskManage : MonoBehaviour
{
    //任务面板
    public GameObject TaskPanel;

    //任务按钮文本
    public Text BtnText;

    //任务条目对象
    public GameObject taskItemGrid;

    //是否是活跃状态
    private bool isActive = true;

    /// <summary>
    /// 是否是活跃状态
    /// </summary>
    public bool IsActive
    {
        get
        {
            return isActive;
        }

        set
        {
            // The label shows [-] while the panel is open and [+] while it is closed. The field
            // initialiser sets true without touching the label, so the label only follows the flag
            // after the first assignment.
            if (value)
            {
                BtnText.text = "[-]任务";
            }
            else
            {
                BtnText.text = "[+]任务";
            }
            isActive = value;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        GameManage.Instance.gameStatistics.OnSomethingDieNotify += GameStatistics_OnSomethingDieNotify;
        GameManage.Instance.gameStatistics.OnSomethingGetNotify += GameStatistics_OnSomethingGetNotify;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// 创建任务
    /// </summary>
    /// <param name="TaskID"></param>
    public void CreateTask(string TaskID)
    {
        // Find returns null for an unknown id, and then no row is made.
        var task= GameManage.Instance.taskBook.Find(x => x.TaskId == TaskID);
        // The task is set on the shared template before cloning, so the new row's TaskItem has it
        // when its Start runs.
        if (task != null)
        {
            //任务条目样式
            var itemTaskObj=  GameManage.Instance.taskItemTemp;
            //赋值
            itemTaskObj.GetComponent<TaskItem>().task = task;
            //实例化
            Instantiate(itemTaskObj, taskItemGrid.transform);
        }
        else
        {
            return;
        }
    }
    /// <summary>
    /// 任务完成创建奖励
    /// </summary>
    /// <param name="task"></param>
    public void CreateReward(Task task)
    {
        GameManage.Instance.GetComponent<RewardManage>().CreateReward(task.RewardType1, task.RewardName, task.RewardNum);
    }
    /// <summary>
    /// 清空所有任务
    /// </summary>
    private void ClearAllTask()
    {
        // Destroy takes effect at the end of the frame, so removing children while iterating the
        // transform does not disturb the loop.
        foreach (Transform item in taskItemGrid.transform)
        {
            Destroy(item.gameObject);
        }
    }
    /// <summary>
    /// 游戏状态监控-有物体死亡
    /// </summary>
    /// <param name="DeadName"></param>
    /// <param name="DeadType"></param>
    /// <param name="KillerName"></param>
    private void GameStatistics_OnSomethingDieNotify(string DeadName, string DeadType, string KillerName)
    {
        // Every child of taskItemGrid must carry a TaskItem, because each one is read without a
        // null check.
        foreach (Transform item in taskItemGrid.transform)
        {
            if (item.gameObject.GetComponent<TaskItem>().task.TaskType1 == Task.TaskType.Kill)
            {
                // The else-if means a kill matching both a target type and a target name still
                // counts once, and only kills credited to player count. Counts keep rising after
                // completion, because no state is checked here.
                if (item.gameObject.GetComponent<TaskItem>().task.TargetTypes.Contains(DeadType) && KillerName == "player")
                {
                    item.gameObject.GetComponent<TaskItem>().task.TargetNum_curr += 1;
                }
                else if (item.gameObject.GetComponent<TaskItem>().task.TargetNames.Contains(DeadName) && KillerName == "player")
                {
                    item.gameObject.GetComponent<TaskItem>().task.TargetNum_curr += 1;
                }
            }
        }
    }

    /// <summary>
    /// 游戏状态监控-有物体获得道具
    /// </summary>
    /// <param name="GetName"></param>
    /// <param name="GetType"></param>
    /// <param name="GiverName"></param>
    /// <param name="GetNum"></param>
    private void GameStatistics_OnSomethingGetNotify(string GetName, string GetType, string GiverName, int GetNum)
    {
        foreach (Transform item in taskItemGrid.transform)
        {
            if (item.gameObject.GetComponent<TaskItem>().task.TaskType1 == Task.TaskType.Collect)
            {
                // Collect tasks count only items given by player-system, adding the received
                // amount; for example, a stack of 3 raises the count by 3.
                if (item.gameObject.GetComponent<TaskItem>().task.TargetTypes.Contains(GetType) && GiverName == "player-system")
                {
                    item.gameObject.GetComponent<TaskItem>().task.TargetNum_curr += GetNum;
                }
                else if (item.gameObject.GetComponent<TaskItem>().task.TargetNames.Contains(GetName) && GiverName == "player-system")
                {
                    item.gameObject.GetComponent<TaskItem>().task.TargetNum_curr += GetNum;
                }
            }
        }
    }
    /// <summary>
    /// 点击任务按钮响应
    /// </summary>
    public void OnClickTaskBtn()
    {
        // The panel is set to the opposite of the current flag before the flag flips, so panel
        // visibility and the flag match after each click.
        TaskPanel.SetActive(!IsActive);
        IsActive = !IsActive;
    }
}
