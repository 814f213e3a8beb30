/*
 * Main menu buttons. Sound settings are loaded in Awake. Each scene-changing button plays a click
 * and saves the sound settings before loading build index 1, 3 or 0, so changes made on the menu
 * carry into the next scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;

public class MainGame : MonoBehaviour
{
    public Transform playertransform;
    public Transform AdvenModeDoorTrans;
    public Transform GloryShowDoorTrans;
    // Start is called before the first frame update
    void Awake()
    {
        SoundManage.Instance.LoadSoundPrefs();
    }
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnClickBeginAdventureMode()
    {
        SoundManage.Instance.PlayOnceSound(SoundManage.SoundTypeEnum.Click);
        SoundManage.Instance.SaveSoundPrefs();
        SceneManager.LoadScene(1);
    }

    public void OnClickGloryShowRoomButton()
    {
        SoundManage.Instance.PlayOnceSound(SoundManage.SoundTypeEnum.Click);
        SoundManage.Instance.SaveSoundPrefs();
        SceneManager.LoadScene(3);
    }

    public void OnClickBackMain()
    {
        SoundManage.Instance.PlayOnceSound(SoundManage.SoundTypeEnum.Click);
        SoundManage.Instance.SaveSoundPrefs();
        SceneManager.LoadScene(0);
    }

    public void OnClickAboutGame()
    {
        // Opens the about panel without a scene change, so the sound settings are not saved here.
        AboutPanel.Instance.IsShowPanel = true;
        SoundManage.Instance.PlayOnceSound(SoundManage.SoundTypeEnum.Click);
    }
    public void OnClickSound()
    {
        SoundManage.Instance.PlayOnceSound(SoundManage.SoundTypeEnum.Click);
    }
}
