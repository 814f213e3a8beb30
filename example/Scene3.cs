// Scene 3, the trophy room: HonorShowManage with three pavilions of HonorShowItems named after the
// statistics a battle saves (enemy names, "Star", "Die"); Escape offers the way back to scene 0.
using UnityEngine;

static partial class Scenes
{
    static void TrophyRoom()
    {
        Kit.Obj("MapSceneSqlControl").AddComponent<MapSceneSqlControl>();
        Menu(0);
        var manage = Kit.Obj("HonorShowManage").AddComponent<HonorShowManage>();
        manage.EnemyPavilionObj = Pavilion("EnemyPavilion", HonorShowItem.HonorShowTypeEnum.EnemyShow, "Soldier", "SoldierSir", "SoldierGuard", "SoldierBoss1");
        manage.CollectPavilionObj = Pavilion("CollectPavilion", HonorShowItem.HonorShowTypeEnum.CollectShow, "Star", "Die");
        manage.NPCPavilionObj = Pavilion("NPCPavilion", HonorShowItem.HonorShowTypeEnum.NPCShow, "Robber");
    }

    /// <summary>A pavilion whose children are hidden items, each with three stars lit at 1, 10 and 100.</summary>
    static GameObject Pavilion(string name, HonorShowItem.HonorShowTypeEnum type, params string[] honors)
    {
        var pavilion = Kit.Ui(name);
        foreach (var h in honors)
        {
            var item = Kit.Ui(h, pavilion.transform).AddComponent<HonorShowItem>();
            item.Set("honorShowType", type).HonorName = h;
            item.showPanelObj = Hidden(h + "Panel", item.transform);
            item.showText = Kit.Text(h + "Text", item.showPanelObj.transform);
            item.getStarNums = new[] { 1, 10, 100 };
            item.starObjs = new GameObject[3];
            for (int i = 0; i < 3; i++) item.starObjs[i] = Kit.Image(h + "Star" + i, item.showPanelObj.transform).gameObject;
        }
        return pavilion;
    }
}
