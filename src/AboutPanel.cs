/*
 * Shows and hides a single panel object through one flag; the panel starts hidden and closes with
 * a click sound.
 */
using UnityEngine;

/// <summary>
/// 版本说明面板
/// </summary>
public class AboutPanel : MonoSingletonBase<AboutPanel>
{
    public GameObject aboutPanelObj;

    private bool isShowPanel;

    public bool IsShowPanel
    {
        get { return isShowPanel;}
        set 
        { 
            // Setting the property also toggles the panel object, so assign the property rather
            // than the field.
            isShowPanel = value;
            aboutPanelObj.SetActive(IsShowPanel);
        }
    }



    void Start()
    {
        IsShowPanel = false;
    }

    void Update()
    {

    }

    /// <summary>
    /// 点击关闭按钮
    /// </summary>
    public void OnClickCloseBtn()
    {
        IsShowPanel = false;
        SoundManage.Instance.PlayOnceSound(SoundManage.SoundTypeEnum.Click);
    }
}
