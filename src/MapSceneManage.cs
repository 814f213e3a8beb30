using UnityEngine;

/// <summary>
/// Scene-level singleton; PlaceInfoManage is fetched from this object's components.
/// </summary>
public class MapSceneManage : MonoSingletonBase<MapSceneManage>
{
    // Start is called before the first frame update
    void Awake()
    {
        
    }
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
