/*
 * Toggles the minimap panel and passes input between the map and the player. Showing it lets
 * MapCamera move and disables player control, and hiding it does the reverse. Start hides the
 * panel, and ShowMiniMap opens it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniMap : MonoSingletonBase<MiniMap> {
    public GameObject miniMapObj;
    public GameObject miniCamera;
    private bool isShowPanel;

    public bool IsShowPanel
    {
        get
        {
            return isShowPanel;
        }
        set
        {
            isShowPanel = value;
            miniMapObj.SetActive(IsShowPanel);
            if (IsShowPanel)
            {
                MapCamera.Instance.IsCanMove = true;
                GameManage.Instance.player.IsPlayerControlEnable = false;
            }
            else
            {
                MapCamera.Instance.IsCanMove = false;
                GameManage.Instance.player.IsPlayerControlEnable = true;
            }
        }
    }

    // Use this for initialization
    void Start () {
        IsShowPanel = false;
    }
	
	// Update is called once per frame
	void Update () {
		
	}
    public void ShowMiniMap()
    {
        IsShowPanel = true;
    }



}
