/*
 * Acts as one selectable option belonging to an NPC and reacts when the object named player
 * touches it, through either a trigger or a collision. Depending on its NPC type it hands out a
 * task, opens the lottery page, or spends points through UIScoreShow. In the last case it writes
 * the owning NPC's IsConsume, which triggers hiring, a villager gift or the robber outcome. A use
 * counter limits how often the option works, and once the counter is exhausted the option hides
 * itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class NPCItemManage : MonoBehaviour {
    // NPC种类
    [SerializeField]private NPC.NPCTypeEnum nPCType;
    public NPC.NPCTypeEnum NPCType { get => nPCType; set => nPCType = value; }
    // 任务随机任务ID
    public int randomI;
    public int RandomI { get => randomI; set => randomI = value; }
    // 物品obj
    public GameObject item;

    public GameObject npcObj;

    // 是否出现
    private bool isShow;
    /// <summary>
    /// NPC uses this to hide options at start and reveal them after a conversation. The setter
    /// activates or deactivates the whole GameObject, which also stops its trigger and collision
    /// callbacks.
    /// </summary>
    public bool IsShow { get => isShow; set{
        isShow = value;
        this.gameObject.SetActive(isShow);
    } }
    // 物品名称
    [SerializeField]private string itemName = "Random";
    public string ItemName { get => itemName; set => itemName = value; }
    // 是否限制次数
    [SerializeField]private bool isLimitTimes = true;
    // 限制次数
    [SerializeField]private int limitTimes = 1;
    // 所需消耗
    [SerializeField]private float consume = 1f;
    public float Consume { get => consume; set => consume = value; }
    // 选项 1 消耗 2不消耗
    [SerializeField]private int chooseOptions = 1;
    public int ChooseOptions { get => chooseOptions; set => chooseOptions = value; }

    // Start is called before the first frame update
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }

    private void OnTriggerEnter2D(Collider2D other) {
        OnEnter(other, null);
    }

    private void OnCollisionEnter2D(Collision2D other) {
        OnEnter(null, other);
    }

    /// <summary>
    /// Both physics callbacks funnel here with one argument non-null, so trigger and solid
    /// colliders share the same logic.
    /// </summary>
    private void OnEnter(Collider2D otherTrigger, Collision2D otherCollision) {
        GameObject otherObj = null;
        if (otherTrigger != null) {
            otherObj = otherTrigger.gameObject;
        } else if (otherCollision != null) {
            otherObj = otherCollision.gameObject;
        }
        
        Debug.Log("NPC-Trigger：" + otherObj.name + " by " + gameObject.name + " time: " + Time.time);
        // 玩家触发
        if (otherObj.name == "player") {
            // 接取或领取奖励
            if (NPCType == NPC.NPCTypeEnum.TaskNpc) {
                // The same gate appears in every branch: unlimited items always pass, and limited
                // ones pass while uses remain. The counter is decremented even when unlimited,
                // which has no effect because the final hide check also requires isLimitTimes.
                // Here a use is spent before the task lookup, so it is consumed even if no
                // matching task is found.
                if (!isLimitTimes || (isLimitTimes && limitTimes > 0)) {
                    limitTimes--;
                    SystemNotice.Instance.ShowSystemNotice("任务领取成功！");
                    if (this.ItemName == "Random") {
                        List<Task> tasks = GameManage.Instance.taskBook;
                        if (tasks != null && tasks.Count > 0) {
                            // 抽取一个任务
                            RandomI = Random.Range(0, tasks.Count);
                            GameManage.Instance.GetComponent<TaskManage>().CreateTask(tasks[RandomI].TaskId);
                        }
                    }else{
                        // A named item picks the first task whose RewardName equals ItemName; with
                        // no match, nothing is created.
                        Task temp = GameManage.Instance.taskBook.Find(delegate(Task x) {
                            return x.RewardName == this.ItemName;
                        });
                        if (temp != null) {
                            GameManage.Instance.GetComponent<TaskManage>().CreateTask(temp.TaskId);
                        }
                    }
                }
            }
            // 打开抽奖界面
            if (NPCType == NPC.NPCTypeEnum.LuckNpc) {
                if (!isLimitTimes || (isLimitTimes && limitTimes > 0)) {
                    limitTimes--;
                    GameManage.Instance.GetComponent<LuckManage>().SetLuckPageActive(true);
                }
            }
            // 雇佣NPC
            if (NPCType == NPC.NPCTypeEnum.MercenaryMan) {
                if (!isLimitTimes || (isLimitTimes && limitTimes > 0)) {
                    // Consume is truncated to int, so 1.9 costs 1. For hiring and villagers a use
                    // is spent only when the payment succeeds; a failed payment just shows a
                    // refusal line, and the option stays available.
                    bool result = UIScoreShow.Instance.OnConsumeStar((int)this.Consume);
                    if (result) {
                        // 成功
                        GameManage.Instance.GetComponent<SpeakDialogManage>().CreateSpeakDialog(this.npcObj, new List<string>{"交给我好了！", "保证你物超所值！"}, false);
                        npcObj.GetComponent<NPC>().IsConsume = true;
                        limitTimes--;
                    }else{
                        // 失败
                        GameManage.Instance.GetComponent<SpeakDialogManage>().CreateSpeakDialog(this.npcObj, new List<string>{"没钱就赶快走开！", "不要打扰我..."}, false);
                    }
                }
            }
            // 村民NPC
            if (NPCType == NPC.NPCTypeEnum.HouseVillageNpc) {
                if (!isLimitTimes || (isLimitTimes && limitTimes > 0)) {
                    bool result = UIScoreShow.Instance.OnConsumeStar((int)this.Consume);
                    if (result) {
                        // 成功
                        GameManage.Instance.GetComponent<SpeakDialogManage>().CreateSpeakDialog(this.npcObj, new List<string>{"你真是个好人！", "这个东西送给你了！"}, false);
                        npcObj.GetComponent<NPC>().IsConsume = true;
                        limitTimes--;
                    }else{
                        // 失败
                        GameManage.Instance.GetComponent<SpeakDialogManage>().CreateSpeakDialog(this.npcObj, new List<string>{"原来你也是个缺乏信仰的可怜鬼..."}, false);
                    }
                }
            }
            // 强盗
            if (NPCType == NPC.NPCTypeEnum.RobberMan) {
                if (!isLimitTimes || (isLimitTimes && limitTimes > 0)) {
                    // Option 1 tries to pay, and if the payment fails it switches to option 2 in
                    // the same call. That switch is stored on this item. Option 2 sets IsConsume
                    // to false, which turns the robber hostile.
                    if (ChooseOptions == 1) {
                        bool result = UIScoreShow.Instance.OnConsumeStar((int)this.Consume);
                        if(result) {
                            npcObj.GetComponent<NPC>().IsConsume = true;
                            limitTimes--;
                        }else{
                            ChooseOptions = 2;
                        }
                    }
                    if (ChooseOptions == 2) {
                        npcObj.GetComponent<NPC>().IsConsume = false;
                        limitTimes--;
                    }
                    // 完成后封闭所有的选项
                    for (int i = 0; i < npcObj.GetComponent<NPC>().npcItemObjs.Length; i++) {
                        npcObj.GetComponent<NPC>().npcItemObjs[i].SetActive(false);
                    }
                }
            }
            // Once a limited option runs out, its item sprite is made fully transparent and the
            // option is deactivated. For example, limitTimes of 1 reaches 0 after one successful
            // use.
            if (isLimitTimes && limitTimes <= 0) {
                // 清理物品内容
                this.item.GetComponent<SpriteRenderer>().color = Color.clear;
                this.gameObject.SetActive(false);
            }
        }else{
            
        }
    }
}
