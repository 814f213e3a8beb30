/*
 * Scatters level objects at random points inside the current level's spawn rectangle when the
 * scene starts: holes, then altars, then each kind of star, after which the path grid and fog are
 * built. Holes, altars and stars share one placement scheme. Each is instantiated at a random
 * point, then moved to a new random point, up to ReSetPostionTimes tries, while the spot overlaps
 * another collider or lies on the tile map. An object with no accepted try is destroyed.
 * CreateItems separately instantiates a template chosen by ItemTypeEnum under the Items object.
 */
using UnityEngine;

public class CreateItemManage : MonoBehaviour
{
    /// <summary>
    /// Replaced in Start by the level's range data, which holds the spawn rectangle bounds and the
    /// hole, altar and star counts.
    /// </summary>
    CreateItemClass createItem = new CreateItemClass();
    /// <summary>
    /// Base overlap radius for holes, multiplied by each hole's own random scale before the check.
    /// </summary>
    public float holesRadius = 1.6f;
    public float AltarRadius=1.6f;
    /// <summary>
    /// Number of placement tries per object; at 0 every spawned hole, altar and star is destroyed
    /// at once, since the retry loop ends with k equal to 0.
    /// </summary>
    public int ReSetPostionTimes = 20;
    private void Start()
    {
        //获取生成范围
        SetCreateRange();
        #region 生成洞窟
        // Holes go in before altars and stars, so the overlap checks of later objects treat them
        // as occupied ground.
        CreateHoles();
        CreateAltars();
        #endregion
        #region 生成星星、水果等资源
        // Star prefabs pair by index with StarsNum, and a prefab past the end of StarsNum gets no
        // stars. Stars use a small 0.05 radius, so they only avoid sitting directly on something.
        for (int i = 0; i < GameManage.Instance.Stars.Length; i++)
        {
            if (createItem.StarsNum.Length > i)
            {
                AutpCreateItems(GameManage.Instance.Stars[i], createItem.StarsNum[i], "Stars", 0.05f);
            }
        }
        #endregion

        // Grid and fog setup run only after every spawn above has finished.
        GridClass.FindPath.Instance.InitGrid();

        FogManage.Instance.InitFogs();
    }
    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// 获取控制区生成范围
    /// </summary>
    private void SetCreateRange()
    {
        // Overwrites the default instance created at the field.
        createItem = GameManage.Instance.GetComponent<LevelManage>().GetCurrTileMapRange(); ;
    }

    public void CreateHoles()
    {
        //创建洞窟
        GameObject obj_find = GameObject.Find("holes");
        for (int i = 0; i < createItem.holesNum; i++)
        {
            GameObject objTemp = GameManage.Instance.hole;
            // Uniform scale between 0.1 and 0.5, written on the template so the clone takes it; a
            // hole at 0.5 checks a radius of 1.6 × 0.5 = 0.8.
            float holeScale = Random.Range(0.1f, 0.5f);
            objTemp.transform.localScale = new Vector3(holeScale, holeScale, holeScale);
            GameObject createObj = GameObject.Instantiate(objTemp, new Vector3(Random.Range(createItem.createRange_Xmin, createItem.createRange_Xmax), Random.Range(createItem.createRange_Ymin, createItem.createRange_Ymax), 0), Quaternion.identity);
            if (obj_find != null)
            {
                createObj.transform.parent = obj_find.transform;
            }
            int k;
            for (k=0; k < ReSetPostionTimes; k++)
            {
                Collider2D[] results = new Collider2D[3];
                float radius = holesRadius * createObj.transform.localScale.x;
                // The buffer holds at most three hits, which is enough for the test below. One hit
                // is accepted and counted as the new object itself, so more than one means the
                // spot is taken.
                int count = Physics2D.OverlapCircleNonAlloc(createObj.transform.position, radius, results);
                if (count > 1)
                {
                    ReSetPostion(createObj);
                }
                else if (GameManage.Instance.GetComponent<LevelManage>().GetCurrTileMap().IsInTileMap(createObj.transform.position))
                {
                    // A spot on the tile map is also rejected, so objects only stay where the tile
                    // map check reports false.
                    ReSetPostion(createObj);
                }
                else
                {
                    break;
                }
            }
            // k only reaches ReSetPostionTimes when no try hit the break, for example 20 rejected
            // spots with the default, and the object is then removed.
            if (k >= ReSetPostionTimes)
            {
                Destroy(createObj);
            }
        }

    }

    public void CreateAltars()
    {
        //创建祭坛
        GameObject obj_find = GameObject.Find("Altars");
        for (int i = 0; i < createItem.AltarNum; i++)
        {
            GameObject objTemp = GameManage.Instance.AltarTemp;

            GameObject createObj = GameObject.Instantiate(objTemp, new Vector3(Random.Range(createItem.createRange_Xmin, createItem.createRange_Xmax), Random.Range(createItem.createRange_Ymin, createItem.createRange_Ymax), 0), Quaternion.identity);
            if (obj_find != null)
            {
                createObj.transform.parent = obj_find.transform;
            }
            int k;
            for (k=0; k < ReSetPostionTimes; k++)
            {
                Collider2D[] results = new Collider2D[3];
                // Altars keep a fixed radius, unlike holes, since their scale is not randomised
                // here.
                float radius = AltarRadius;
                int count = Physics2D.OverlapCircleNonAlloc(createObj.transform.position, radius, results);

                if (count > 1)
                {
                    ReSetPostion(createObj);
                }
                else if (GameManage.Instance.GetComponent<LevelManage>().GetCurrTileMap().IsInTileMap(createObj.transform.position))
                {
                    ReSetPostion(createObj);
                }
                else
                {
                    break;
                }
            }
            if (k >= ReSetPostionTimes)
            {
                Destroy(createObj);
            }
        }

    }

    /// <summary>
    /// Generic version of the placement loop for any prefab, parented under the object named
    /// parentName when one exists; the caller sets the overlap radius.
    /// </summary>
    public void AutpCreateItems(GameObject obj_prefabs, int CreateNum, string parentName, float radius)
    {
        GameObject Items_obj = GameObject.Find(parentName);
        for (int i = 0; i < CreateNum; i++)
        {
            GameObject createObj = GameObject.Instantiate(obj_prefabs, new Vector3(Random.Range(createItem.createRange_Xmin, createItem.createRange_Xmax), Random.Range(createItem.createRange_Ymin, createItem.createRange_Ymax), 0), Quaternion.identity);
            if (Items_obj != null)
            {
                createObj.transform.parent = Items_obj.transform;
            }
            int k;
            for (k = 0; k < ReSetPostionTimes; k++)
            {
                Collider2D[] results = new Collider2D[3];

                // 忽略所有层级
                int count = Physics2D.OverlapCircleNonAlloc(createObj.transform.position, radius, results);

                if (count > 1)
                {
                    ReSetPostion(createObj);
                }
                else if (GameManage.Instance.GetComponent<LevelManage>().GetCurrTileMap().IsInTileMap(createObj.transform.position))
                {
                    ReSetPostion(createObj);
                }
                else
                {
                    break;
                }
            }
            if (k >= ReSetPostionTimes)
            {
                Destroy(createObj);
            }
        }

    }

    //重新设置生成的位置

    private void ReSetPostion(GameObject CreatedgameObject)
    {
        // Picks a fresh uniform point in the same rectangle; earlier tries are not remembered, so
        // a rejected spot can come up again.
        CreatedgameObject.transform.position = new Vector3(Random.Range(createItem.createRange_Xmin, createItem.createRange_Xmax), Random.Range(createItem.createRange_Ymin, createItem.createRange_Ymax), 0);
    }


    /// <summary>
    /// Only ControlArea maps to a template; any other value returns a new empty GameObject rather
    /// than null.
    /// </summary>
    public GameObject CreateItems(ItemTypeEnum itemType, Vector3 createPos)
    {
        GameObject createObj;
        switch (itemType)
        {
            case ItemTypeEnum.ControlArea:
                createObj = CreateItems(GameManage.Instance.controlAreaTemp, createPos);
                break;
            default:
                createObj = new GameObject();
                break;
        }
        return createObj;

    }
    private GameObject CreateItems(GameObject gameObjectTemp, Vector3 createPos)
    {
        // A null template also yields an empty GameObject, so callers never receive null.
        if (gameObjectTemp != null)
        {
            // The result of the lookup for an object named Items is used directly as the parent.
            var parentTrans = GameObject.Find("Items").transform;
            var createObj = GameObject.Instantiate(gameObjectTemp, createPos, Quaternion.identity, parentTrans);

            return createObj;
        }
        return new GameObject();
    }
    public enum ItemTypeEnum
    {
        ControlArea,

    }
}
