/*
 * Drives one NPC in the world. Each frame it measures the player's distance, ends a conversation
 * when the player walks away and, for a robber, spawns a control area near the player. Bumping
 * into the player opens the shared dialog panel with either the task lines or the after-completion
 * lines. When the panel finishes it calls EndTalking, which marks the NPC complete and reveals its
 * item objects. Those item objects later write IsConsume, whose setter turns the NPC into a hired
 * mercenary, a departing or hostile robber, or a villager handing over a gift.
 */
using System.Collections.Generic;
using UnityEngine;

public class NPC : MonoBehaviour {
    //NPC类型
    [SerializeField]private NPCTypeEnum nPCType;
    public NPCTypeEnum NPCType { get => nPCType; set => nPCType = value; }
    // 任务对话
    public List<string> diags;
    // 任务完成后的对话
    public List<string> completeDiags;
    // 世界对话
    public List<string> worldSpeaks;
    // 是否正在对话状态
    private bool isTalking;
    public bool IsTalking { get => isTalking; set => isTalking = value; }
    // 是否完成对话
    private bool isComplete;
    public bool IsComplete { get => isComplete; set => isComplete = value; }
    // 是否消耗
    [SerializeField]private bool isConsume;
    /// <summary>
    /// Every assignment runs the branch below, even when the value does not change, so setting the
    /// same value twice repeats the notices and component additions. The backing field is written
    /// before branching, so CheckDistance reads IsConsume as true and does not respawn a control
    /// area after a robber is paid off.
    /// </summary>
    public bool IsConsume {
        get => isConsume;
        set{
            isConsume = value;
            if (isConsume) {
                // 雇佣
                if (NPCType == NPCTypeEnum.MercenaryMan) {
                    SystemNotice.Instance.ShowSystemNotice("雇佣成功！消耗50信仰");
                    this.gameObject.tag = "Mercenary";
                    // Dialog lists are emptied so a later collision with the player no longer
                    // opens the dialog panel, since OnCollisionEnter2D needs at least one line.
                    this.ClearDialog();
                    this.gameObject.AddComponent<Mercenary>();
                    this.gameObject.GetComponent<Mercenary>().GuardItemObj = GameManage.Instance.player.gameObject;
                    this.gameObject.GetComponent<Mercenary>().mask = LayerMask.GetMask("Enemy");
                } else if (NPCType == NPCTypeEnum.RobberMan) {
                    // Paying off a robber resets its tag to NPC, destroys its control area,
                    // creates farewell lines and a smoke effect, and destroys the object one
                    // second later.
                    this.gameObject.tag = "NPC";
                    this.ClearControlObjs();
                    GameManage.Instance.GetComponent<SpeakDialogManage>().CreateSpeakDialog(this.gameObject, new List<string>{"算你识相！", "兄弟们,我们走！"}, false);
                    GameManage.Instance.GetComponent<EffectManage>().createEffect(Effect.EffectTypeEnum.Die_smoke, this.transform.position);
                    Destroy(this.gameObject, 1f);
                } else if (NPCType == NPCTypeEnum.HouseVillageNpc) {
                    SystemNotice.Instance.ShowSystemNotice("消耗信仰");
                    this.GetComponent<HouseVillager>().GiveHagingObj();
                }
            }else{
                // A false value only matters for a robber: refusing or failing to pay makes it
                // hostile by switching its tag and physics layer to Enemy.
                if (NPCType == NPCTypeEnum.RobberMan) {
                    // 敌人
                    this.gameObject.tag = "Enemy";
                    this.gameObject.layer = LayerMask.NameToLayer("Enemy");
                    // Control objects are cleared here, and the Enemy tag then stops CheckDistance
                    // from spawning new ones.
                    this.ClearControlObjs();
                    GameManage.Instance.GetComponent<SpeakDialogManage>().CreateSpeakDialog(this.gameObject, new List<string>{"小子,敬酒不吃吃罚酒"}, false);
                    this.ClearDialog();
                    this.gameObject.AddComponent<SoldierGuard>();
                    // Every SoldierGuard field is set right after AddComponent, before the
                    // component's own Start runs in a later frame; Start keeps this name.
                    this.gameObject.GetComponent<SoldierGuard>().enemyName = "Robber";
                    this.gameObject.GetComponent<SoldierGuard>().EnemyShowName = "强盗";
                    this.gameObject.GetComponent<SoldierGuard>().MoveInterval = 1.5f;
                    this.gameObject.GetComponent<SoldierGuard>().DropValue = 20f;
                    this.gameObject.GetComponent<SoldierGuard>().HP = 15;
                    this.gameObject.GetComponent<SoldierGuard>().MaxhP = 15;
                    this.gameObject.GetComponent<SoldierGuard>().Step = 2;
                }
            }
        }
    }
    // 重复说话间隔
    [SerializeField]private float repeatSpeakInterval = 5f;
    private float repeatSpeakTimer;
    // NPC物品队列
    public GameObject[] npcItemObjs;
    // 控制的物品列表
    public List<GameObject> controlObjList;

    // 离开对话范围
    [SerializeField]private float distance_EndDialog;
    // 与player的距离
    [SerializeField]private float distance_Player;
    // Start is called before the first frame update
    void Start() {
        // Item objects start hidden and, in this class, are revealed by EndTalking once the first
        // conversation completes; the world speech is created with its repeat flag set to true.
        for (int i = 0; i < npcItemObjs.Length; i++) {
            npcItemObjs[i].GetComponent<NPCItemManage>().IsShow = false;
        }
        GameManage.Instance.GetComponent<SpeakDialogManage>().CreateSpeakDialog(this.gameObject, worldSpeaks, true);
    }

    // Update is called once per frame
    void Update() {
        CheckDistance();
        WorldSpeak();
    }

    // 清除控制的对象
    private void ClearControlObjs() {
        if (controlObjList.Count > 0) {
            for (int i = 0; i < controlObjList.Count; i++) {
                Destroy(controlObjList[i]);
            }
            controlObjList.Clear();
        }
    }

    // 清理对话库
    private void ClearDialog() {
        this.diags.Clear();
        this.completeDiags.Clear();
    }

    // 世界对话逻辑
    private void WorldSpeak() {
        
    }

    // 检测距离
    private void CheckDistance() {
        // Straight-line distance between the player and this NPC, recomputed every frame and
        // stored in a serialized field.
        distance_Player = (GameManage.Instance.player.transform.position - this.transform.position).magnitude;
        
        // 结束对话
        if (IsTalking && distance_Player > distance_EndDialog) {
            GameManage.Instance.npcDialog.isShowDialogPanel = false;
            IsTalking = false;
        }
        // 山贼控制区域
        if (NPCType == NPCTypeEnum.RobberMan && distance_Player < distance_EndDialog * 3.5f && controlObjList.Count <= 0 && this.gameObject.tag != "Enemy" && !IsConsume) {
            controlObjList.Clear();
            controlObjList.Add(GameManage.Instance.GetComponent<CreateItemManage>().CreateItems(CreateItemManage.ItemTypeEnum.ControlArea, GameManage.Instance.player.transform.position));        
        }
    }

    // 此对话结束，变为完成状态
    public void EndTalking() {
        // Conversations after completion only clear the talking state, so items and the decision
        // prompt appear on the first completion alone.
        if (IsComplete) {
            IsTalking = false;
            return;
        }
        IsTalking = false;
        IsComplete = true;
        // A DialogNpc skips both the item reveal and the decision prompt.
        if (NPCType != NPCTypeEnum.DialogNpc) {
            for (int i = 0; i < npcItemObjs.Length; i++) {
                npcItemObjs[i].GetComponent<NPCItemManage>().IsShow = true;
            }
            GameManage.Instance.GetComponent<SpeakDialogManage>().CreateSpeakDialog(this.gameObject, new List<string>{"好了！决定了吗"}, false);    
        }
    }



    private void OnTriggerEnter2D(Collider2D other) {
        
    }

    private void OnCollisionEnter2D(Collision2D other) {
        Debug.Log("NPC-Collision：" + other.gameObject.name + " by " + gameObject.name + " time: " + Time.time);
        // The player is recognised by GameObject name, and the crash sound plays on every contact,
        // even while talking. A dialog opens only when the NPC is not already talking and at least
        // one line list has content. The panel is then shown and bound to this NPC so its button
        // can later call EndTalking. It is given the completion lines or the task lines depending
        // on IsComplete.
        if (other.gameObject.name == "player") {
            SoundManage.Instance.PlayOnceSound(SoundManage.SoundTypeEnum.Crash);
            if (!IsTalking) {
                if (diags.Count > 0 || completeDiags.Count > 0) {
                    IsTalking = true;
                    if (GameManage.Instance.npcDialog != null) {
                        GameManage.Instance.npcDialog.isShowDialogPanel = true;
                        GameManage.Instance.npcDialog.NpcObj = this.gameObject;
                        if (IsComplete) {
                            NpcDialog.Instance.Dialogs = completeDiags;
                        }else{
                            NpcDialog.Instance.Dialogs = diags;
                        }
                    }
                }
            }
        }
    }

    public enum NPCTypeEnum {
        // 任务NPC
        TaskNpc = 1,
        // 抽奖NPC
        LuckNpc = 2,
        // 雇佣
        MercenaryMan = 3,
        // 强盗
        RobberMan = 4,
        // 对话
        DialogNpc = 5,
        // 村民
        HouseVillageNpc = 6,
    }
}
