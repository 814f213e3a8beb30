/*
 * Volume settings panel. Each frame UpdateSlider compares the master, music and effect sliders
 * against their last seen values. Only when a value has changed does it push that value to
 * SoundManage and show it rounded to a whole number. OnClickSoundPanel toggles the panel and plays
 * a click.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundPanel : MonoSingletonBase<SoundPanel>
{
    public GameObject soundPanelObj;
    public Slider masterSlider;
    public Slider bgmSlider;
    public Slider effectSlider;
    public Text masterVolumeText;
    public Text bgmVolumeText;
    public Text effectVolumeText;


    //节点展示控制
    bool isShowPanel;
    public  bool IsShowPanel
    {
        get { return isShowPanel; }
        set
        {
            isShowPanel = value;
            soundPanelObj.SetActive(IsShowPanel);
        }
    }

    //滑杆跳转
    float lastmasterValue;
    float lastbgmValue;
    float lasteffectValue;
    // Use this for initialization
    void Start ()
    {
        // The property setter also deactivates soundPanelObj.
        IsShowPanel = false;
    }
	
	// Update is called once per frame
	void Update ()
    {
        UpdateSlider();
    }

    private void UpdateSlider()
    {
        if (masterSlider.value != lastmasterValue)
        {
            SoundManage.Instance.MasterVolume = masterSlider.value;
            // F0 formats with no decimals, so 0.75 shows as 1 and 42.4 as 42.
            masterVolumeText.text = masterSlider.value.ToString("F0");
            lastmasterValue = masterSlider.value;
        }
        if (bgmSlider.value != lastbgmValue)
        {
            SoundManage.Instance.BgmVolume =bgmSlider.value;
            bgmVolumeText.text = bgmSlider.value.ToString("F0");
            lastbgmValue = bgmSlider.value;
        }
        if (effectSlider.value != lasteffectValue)
        {

            SoundManage.Instance.EffectVolume = effectSlider.value;
            effectVolumeText.text = effectSlider.value.ToString("F0");
            lasteffectValue = effectSlider.value;
        }
    }
    public void OnClickSoundPanel()
    {
        IsShowPanel = !IsShowPanel;
        SoundManage.Instance.PlayOnceSound(SoundManage.SoundTypeEnum.Click);
    }
}
