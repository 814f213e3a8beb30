/*
 * Top-of-screen panel that shows the last enemy reported: its name, health bar and health text.
 * Each SetEnemyHealthShow call shows the panel and restarts a timer. Update hides the panel once
 * HideTime seconds (5 by default) pass without another call.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyHealthPanel : MonoSingletonBase<EnemyHealthPanel>
{
    public GameObject enemyHealthPanelObj;

    //敌人血量条
    public Image enemyHealthBar;
    //血量数值
    public Text enemyHealthValueText;
    //敌人名字
    public Text enemyNameText;

    private bool isShowPanel;

    public bool IsShowPanel { get => isShowPanel; set { isShowPanel = value; enemyHealthPanelObj.SetActive(IsShowPanel); } }

    private float timer;
    [SerializeField]
    private float hideTime = 5;
    public float HideTime { get => hideTime; set => hideTime = value; }

    void Start()
    {
        IsShowPanel = false;
        
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        if (timer > HideTime)
        {
            IsShowPanel = false;
        }
    }
    /// <summary>
    /// 设置屏幕上方框框
    /// </summary>
    /// <param name="enemyName"></param>
    /// <param name="maxHp"></param>
    /// <param name="currHp"></param>
    public void SetEnemyHealthShow(string enemyName,float maxHp,float currHp)
    {
        timer = 0;
        IsShowPanel = true;
        // At zero health or less, a fixed suffix is added to the name.
        if (currHp <= 0)
        {
            enemyNameText.text = enemyName + "(死亡)";
        }
        else
        {
            enemyNameText.text = enemyName;
        }
        // E.g. maxHp 80 and currHp 30 give a fill of 0.375 and the text 30.0/80.
        enemyHealthBar.fillAmount = currHp / maxHp;
        enemyHealthValueText.text = currHp.ToString("F1")+"/"+maxHp.ToString("F0");
    }

}
