/*
 * Covers the current level's map range with a grid of fog instances. Each Fog removes itself when
 * the player walks into it.
 */
using UnityEngine;

public class FogManage : MonoSingletonBase<FogManage> {

    public float fogInterval=0.5f;
    // Use this for initialization
    void Start()
    {

	}
	
	// Update is called once per frame
	void Update () {
		
	}
    public void InitFogs()
    {
        CreateItemClass groudMap = LevelManage.Instance.GetCurrTileMapRange();
        float Xmin = groudMap.createRange_Xmin;
        float Xmax = groudMap.createRange_Xmax;
        float Ymin = groudMap.createRange_Ymin;
        float Ymax = groudMap.createRange_Ymax;

        // The grid reaches one unit past each edge. With Xmin 0, Xmax 2 and spacing 0.5, columns
        // run from -1 to 2.5, eight in all. fogInterval must be positive, or the loops never end.
        for (float i = Xmin-1; i < Xmax+1; i+= fogInterval)
        {
            for (float j = Ymin - 1; j < Ymax+1; j+= fogInterval)
            {
                    CreateFog(new Vector3(i, j, 0));
            }
        }
    }
    void CreateFog(Vector3 createPos)
    {
        GameObject fogTemp = GameManage.Instance.fogTemp;
        Instantiate(fogTemp, createPos, Quaternion.identity, GameObject.Find("Fogs").transform);
    }
}
