using UnityEngine;

public class NPCManage : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    // 召唤NPC
    public void CreateNpc(NPC.NPCTypeEnum nPCTypeEnum, Vector3 createPos) {
        // Uses the first template whose NPC type matches; if there is none, nothing is spawned.
        // Each template needs an NPC component.
        var npcTemp = GameManage.Instance.npcTempList.Find(delegate(GameObject x) {
            return x.GetComponent<NPC>().NPCType == nPCTypeEnum;
        });
        if (npcTemp != null) {
            // A scene object named "NPCs" must exist to act as the parent. Otherwise Find returns
            // null and reading .transform throws.
            var npcListObj = GameObject.Find("NPCs").transform;
            Object.Instantiate(npcTemp, createPos, Quaternion.identity, npcListObj);
            GameManage.Instance.GetComponent<EffectManage>().createEffect(Effect.EffectTypeEnum.Die_smoke, createPos);
        }
    }
}
