// Scene 1, the adventure map: the database, the map camera, three level icons (open, needing medals,
// needing level 1), the place panel (on "PlaceInfo") and the honor panel; Escape offers the way back to scene 0.
using UnityEngine;
using Lock = Battle.BattleLockTypeEnum; // inside Scenes, "Battle" is the scene-2 builder

static partial class Scenes
{
    static void AdventureMap()
    {
        Kit.Obj("MapSceneSqlControl").AddComponent<MapSceneSqlControl>(); // before BattleHonorInfo, whose Awake reads it
        Menu(0);
        var cam = Kit.Obj("MapCamera", null, new Vector3(0, 0, -10));
        cam.AddComponent<Camera>();
        cam.AddComponent<MapCamera>().moveLimits = new float[] { 5, -5, -8, 8 };

        var info = Kit.Obj("PlaceInfo");
        info.AddComponent<MapSceneManage>();
        var place = info.AddComponent<PlaceInfoManage>();
        var panel = place.placeInfoObj = Hidden("PlaceInfoPanel", info.transform);
        place.placeNameText = Kit.Text("PlaceName", panel.transform);
        place.placeInfoText = Kit.Text("PlaceInfoText", panel.transform);
        place.lockText = Kit.Text("LockText", panel.transform);
        place.completeText = Kit.Text("CompleteText", panel.transform);
        place.battleBtnObj = Kit.Image("BattleBtn", panel.transform).gameObject;

        var honor = Kit.Obj("BattleHonorInfo").AddComponent<BattleHonorInfo>();
        honor.battleHonorPanelObj = Hidden("HonorPanel", honor.transform);
        honor.honorValues = new int[3];
        honor.honorObjs = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            honor.honorObjs[i] = Kit.Image("Honor" + i, honor.battleHonorPanelObj.transform).gameObject;
            Kit.Text("HonorText" + i, honor.honorObjs[i].transform);
        }

        var icons = place.IconGridObj = Kit.Obj("Icons");
        Level(icons, 1, "草原", Lock.NoLock, "", "");
        Level(icons, 2, "森林", Lock.LockNeedStar, "2", "");
        Level(icons, 3, "城堡", Lock.LockNeedCompleteBat, "B1", "草原");
    }

    /// <summary>Level icon "Level{n}" with battle id B{n} loading battle level n.</summary>
    static void Level(GameObject icons, int n, string name, Lock lockType, string lockStr, string preName)
    {
        var go = Kit.Obj("Level" + n, icons.transform, new Vector3(3 * n - 6, 0, 0));
        var item = go.AddComponent<BattleItem>();
        item.battleObj = Kit.Image("LevelIcon" + n, go.transform).gameObject;
        item.lockIconObj = Kit.Image("LockIcon" + n, go.transform).gameObject;
        item.battleNameText = Kit.Text("LevelName" + n, go.transform);
        item.Battle = new global::Battle
        {
            BattleId = "B" + n, BattleName = name, BattleInfo = name + "的冒险", LoadSceneIndex = n,
            BattleLockType = lockType, LockTypeStr = lockStr, PreBattleName = preName, Icons = new[] { Kit.Sprite(name) },
        };
    }
}
