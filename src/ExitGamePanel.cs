/*
 * Escape opens a confirmation panel that pops in by scaling up. ExitTypeValue decides what
 * confirming does: a negative value quits the application, and any other value loads the scene
 * with that build index. The prompt and button text match that choice. The IsPanel setter keeps
 * the panel object's active state in step with the flag.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ExitGamePanel : MonoBehaviour
{
    public bool IsPanel { get => isPanel;
        set { 
            isPanel = value;
            ExitGamePanelObj.SetActive(IsPanel);
        } }

    public GameObject ExitGamePanelObj;
    public GameObject SpeakObj;
    public Text speakText;
    public Text TextExitBtnText;

    public int ExitTypeValue;

    bool isPanel;
    // Start is called before the first frame update
    void Start()
    {
        IsPanel = false;

    }

    // Update is called once per frame
    void Update()
    {
        // Skipped while the panel is open, so repeated presses do not restart the pop-in.
        if (Input.GetKeyDown(KeyCode.Escape) && !IsPanel)
        {
            ShowExitPanel();
        }
    }

    void ShowExitPanel()
    {
        IsPanel = true;
        // Starts at one tenth scale and grows to full size over 0.5 seconds.
        SpeakObj.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        SpeakObj.transform.DOScale(new Vector3(1, 1, 1), 0.5f);
        // For example, -1 shows the quit prompt; 2 shows the switch prompt, and confirming then
        // loads scene 2.
        if (ExitTypeValue<0)
        {
            speakText.text = "确定要退出游戏吗?";
            TextExitBtnText.text = "确定退出";
        }
        else
        {
            speakText.text = "确定要切换页面吗?";
            TextExitBtnText.text = "确定切换";
        }

    }

    public void OnClickExitBtn()
    {
        if (ExitTypeValue<0)
        {
            Application.Quit();        
        }
        else
        {
            SceneManager.LoadScene(ExitTypeValue);

        }
    }
    public void OnClickBackBtn()
    {
        
        IsPanel = false;
    }
}
