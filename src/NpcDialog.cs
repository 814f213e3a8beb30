/*
 * Holds the single on-screen NPC dialog panel. Showing it toggles its own GameObject, and setting
 * Dialogs displays the first line. Each button click advances one line until the list ends, at
 * which point the panel closes and the bound NPC's EndTalking is called.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NpcDialog : MonoSingletonBase<NpcDialog> {
    // 是否展示NPC对话框
    private bool IsShowDialogPanel;
    public bool isShowDialogPanel {
        get => IsShowDialogPanel;
        set {
            IsShowDialogPanel = value;
            PanelShowControl();
        }
    }
    // 当前npc对话列表
    private List<string> dialogs;
    public List<string> Dialogs {
        get => dialogs;
        set{
            dialogs = value;
            // An empty list leaves the previous text and index in place.
            if (value.Count > 0) {
                this.dialogText.text = dialogs[0];
                this.currIndex = 0;
            }
        }
    }
    // 对话框文本
    public Text dialogText;
    // 当前npc
    private GameObject npcObj;
    public GameObject NpcObj { get => npcObj; set => npcObj = value; }

    // 当前索引
    private int currIndex = -1;

    // Start is called before the first frame update
    void Start() {
        PanelShowControl();
    }

    // Update is called once per frame
    void Update() {
        
    }

    // 控制对话框显隐
    private void PanelShowControl() {
        this.gameObject.SetActive(IsShowDialogPanel);
    }

    // 点击对话按钮触发
    public void OnClickDialogBtn() {

        // Pre-increment: with three lines, clicks move the index to 1 and then 2, and the third
        // click reaches 3, which closes the panel. NpcObj must be set by then.
        if (++this.currIndex < dialogs.Count) {
            this.dialogText.text = dialogs[this.currIndex];
        }else{
            // 关闭对话框
            this.isShowDialogPanel = false;
            // NPC给出对话结束后的反应
            this.npcObj.GetComponent<NPC>().EndTalking();
        }
    }

}
