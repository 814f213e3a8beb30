/*
 * Spawns a bomb from the first template in GameManage's BombTemps at the given position, and
 * places it under Bombs when that is assigned. If there are no templates, nothing is created.
 */
using UnityEngine;

public class BombManage : MonoBehaviour {
    public GameObject Bombs;
	// Use this for initialization
	void Start () {
		
	}

    // Update is called once per frame
    void Update()
    {

    }

    public void createBomb(Vector3 CreatePos)
    {
        if (GameManage.Instance.BombTemps.Length > 0)
        {
            GameObject bombprefab = GameManage.Instance.BombTemps[0];

            GameObject g = Instantiate(bombprefab, CreatePos, Quaternion.identity);
            if (Bombs != null)
            {
                g.transform.parent = Bombs.transform;
            }
        }
    }
}
