/*
 * Turns a reward, given as a type, a string id and an amount, into game effects by calling the
 * singleton managers reached through GameManage.Instance and WeaponManage.Instance. CreateReward
 * branches on the type first. For Give it switches on the id string. For CreateNpc and CreateEnemy
 * it spawns the given count at random spots near the player. Every path that completes returns
 * true, so a caller cannot tell from the result whether an id matched anything.
 */
using System;
using UnityEngine;

public class RewardManage : MonoBehaviour {
    [SerializeField]
    public enum RewardType {
        Title = 1,

        Give = 2,

        Rune = 3,

        CreateItem = 4,

        CreateEnemy = 5,

        CreateNpc = 6

    }

    // Start is called before the first frame update
    private void Start() { }

    // Update is called once per frame
    private void Update() { }

    public bool CreateReward(RewardType rewardType, string rewardId, float rewardNum) {
        // An id that matches no case falls to default and changes nothing. Several cases ignore
        // rewardNum completely.
        if (rewardType == RewardType.Give) {
            switch (rewardId) {
                case "Star":
                    // The cast truncates toward zero, so 3.9 grants 3 stars. The amount only
                    // reaches listeners of the player's star event.
                    GameManage.Instance.player.GetStar((int) rewardNum);
                    break;
                case "Dagger":
                    // Adds the entry at Weapons[0] once per whole unit of the amount. With 2.7 the
                    // loop runs twice, and with 0 or a negative amount it adds nothing.
                    for (var i = 0; i < (int) rewardNum; i++) {
                        var playerWeaponObj = GameManage.Instance.Weapons[0]; //匕首
                        WeaponManage.Instance.AddWeapon(playerWeaponObj);
                    }

                    break;
                case "RebirthPoint":
                    // Needs an active object named "Flags" as the parent, because GameObject.Find
                    // returns null otherwise. The flag sits slightly offset from the current
                    // altar, but the respawn point stored below is the altar's own position.
                    Instantiate(GameManage.Instance.flag, GameManage.Instance.Altar_Curr.transform.position + new Vector3(0.255f, 0.505f, 0), Quaternion.identity, GameObject.Find("Flags").transform);
                    GameManage.Instance.player.ReStartPos = GameManage.Instance.Altar_Curr.transform.position;
                    break;
                case "AddHearth":
                    // Sends the truncated amount through the player's heart event. Nothing happens
                    // if no listener is attached.
                    GameManage.Instance.player.GetHearth((int) rewardNum);
                    break;
                case "AddHearthBuffer":
                    // The buffer is created on the BufferManage component that sits on the
                    // GameManage object.
                    GameManage.Instance.GetComponent<BufferManage>().CreateBuffer("AddHearthBuffer", true);
                    break;
                case "AddDefense":
                    // Unlike the three armor cases below, this passes the entry at Weapons[1]
                    // rather than a name.
                    var playerWeaponObj1 = GameManage.Instance.Weapons[1]; //所有重复防御类的武器
                    WeaponManage.Instance.AddDefense(playerWeaponObj1);
                    break;
                case "GiveStellArmorChest":
                    WeaponManage.Instance.AddDefense("StellArmorChest");
                    break;
                case "GiveStellArmorHead":
                    WeaponManage.Instance.AddDefense("StellArmorHead");
                    break;
                case "GiveStellArmorShield":
                    WeaponManage.Instance.AddDefense("StellArmorShield");
                    break;
                case "GiveKnife":
                    // Does the same as the "Dagger" case: one Weapons[0] entry per whole unit of
                    // the amount.
                    for (var i = 0; i < (int) rewardNum; i++) {
                        var playerWeaponObj = GameManage.Instance.Weapons[0]; //匕首
                        WeaponManage.Instance.AddWeapon(playerWeaponObj);
                    }

                    break;
                case "GiveSnailSword":
                    for (var i = 0; i < (int) rewardNum; i++) {
                        // The named weapon is added once per whole unit of the truncated amount.
                        WeaponManage.Instance.AddWeapon("SnailSword");
                    }

                    break;
                case "GiveMeteorSword":
                    for (var i = 0; i < (int) rewardNum; i++) {
                        WeaponManage.Instance.AddWeapon("MeteorSword");
                    }

                    break;
                case "GivePhoenixSword":
                    for (var i = 0; i < (int) rewardNum; i++) {
                        WeaponManage.Instance.AddWeapon("PhoenixSword");
                    }

                    break;
                case "GiveFriend-Jeck":
                    break;
                case "SetKnifeCreateBomb":
                    // Sets the flag on all weapons with the argument 5, whatever the amount.
                    WeaponManage.Instance.setAllWeaponCreateBomb(true, 5);
                    break;
                case "Bomb":
                    //产生几颗炸弹在附近
                    for (var i = 0; i < (int) rewardNum; i++) {
                        // Each bomb gets its own random x and y offset from 0 to 1. This places it
                        // in the unit square up and to the right of the player.
                        var vector = GameManage.Instance.player.transform.position + new Vector3(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), 0);
                        GameManage.Instance.GetComponent<BombManage>().createBomb(vector);
                    }

                    break;
                case "Die":
                    // Always reports a change of -1, whatever the amount. This is the same value
                    // PlayerDie sends on death.
                    GameManage.Instance.player.GetHearth(-1);
                    break;
                default:
                    break;
            }
        }
        else if (rewardType == RewardType.Title) { }
        else if (rewardType == RewardType.Rune) {
            if (rewardId == "Random") {
            }
            else {
                // An id that is not in runeBook is skipped silently; only a non-null match leads
                // to AddRune.
                var tempRune = GameManage.Instance.runeBook.Find(x => x.RuneID == rewardId);
                if (tempRune != null) {
                    GameManage.Instance.GetComponent<RuneManage>().AddRune(rewardId);
                }
            }
        }
        else if (rewardType == RewardType.CreateNpc) {
            //产生npc
            for (var i = 0; i < rewardNum; i++) {
                // This loop compares the int counter with the float directly, so a fractional
                // count rounds up. For example, 2.5 runs for i = 0, 1, 2 and spawns three NPCs,
                // while the Give loops would grant two. The NPC type is always TaskNpc, and
                // rewardId is not used.
                var tempPos = GameManage.Instance.player.transform.position + new Vector3(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), 0);
                GameManage.Instance.GetComponent<NPCManage>().CreateNpc(NPC.NPCTypeEnum.TaskNpc, tempPos);
            }
        }
        else if (rewardType == RewardType.CreateEnemy) {
            //产生敌人
            for (var i = 0; i < rewardNum; i++) {
                var tempPos = GameManage.Instance.player.transform.position + new Vector3(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), 0);
                // Here rewardId names the enemy to create. Placement and count follow the same
                // rules as the NPC branch.
                GameManage.Instance.GetComponent<EnemyManage>().CreateEnemy(rewardId, tempPos);
            }
        }

        return true;
    }
}
