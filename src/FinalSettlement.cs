/*
 * Shows the end-of-battle result panel. SetFinalSettlement opens the panel, makes the player
 * invulnerable, disables collision and control, and applies win or loss styling. It then saves
 * every statistic entry through MapSceneSqlControl and sums kills, collected stars and deaths for
 * the three message texts. On a win it also records completion and awards up to three stars, which
 * SetStarShow reveals one by one. While the panel is shown after a win, Update spins the
 * completion effect, and OnClickBackBtn restores the player flags and loads scene 1.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FinalSettlement : MonoSingletonBase<FinalSettlement>
{
    public GameObject thiPanel;
    public Image TitleBg;
    public GameObject[] stars;
    public Text titleText;
    public GameObject completeFx;
    public Text[] msgTexts;

    //节点展示控制
    bool isShowPanel;
    /// <summary>
    /// Set only on a win and not cleared in this class, so Turn keeps rotating the effect whenever
    /// the panel is shown afterwards.
    /// </summary>
    bool isComplete;
    /// <summary>
    /// Accumulated rotation in degrees. It starts from the effect's initial z angle negated, so the
    /// spin continues from where the effect already stands.
    /// </summary>
    float fxDirection;

    public bool IsShowPanel
    {
        get { return isShowPanel; }
        set
        {
            isShowPanel = value;
            // Hiding also switches off the completion effect. Showing leaves the effect as it is,
            // so SetFinalSettlement enables it separately on a win.
            if (!isShowPanel)
            {
                completeFx.SetActive(false);
            }
            thiPanel.SetActive(IsShowPanel);
        }
    }
    // Use this for initialization
    void Start()
    {
        IsShowPanel = false;
        completeFx.SetActive(false);
        fxDirection = -completeFx.transform.localEulerAngles.z;
    }
    void Update()
    {
        Turn();
    }
    protected void Turn()
    {
        if (IsShowPanel && isComplete )
        {
            // Advances 20 degrees per second. Because the angle is negated, the z angle decreases,
            // which is a clockwise turn.
            fxDirection += Time.deltaTime * 20;
            completeFx.transform.localEulerAngles = new Vector3(0, 0, -fxDirection);
        }
    }
    public void SetFinalSettlement(bool isComplete)
    {
        IsShowPanel = true;
        // The player is frozen for the result screen; OnClickBackBtn sets these three flags back.
        GameManage.Instance.player.IsGod = true;
        GameManage.Instance.player.IsPlayerCollisionEnable = false;
        GameManage.Instance.player.IsPlayerControlEnable = false;

        if (isComplete)
        {
            SoundManage.Instance.PlayOnceSound(SoundManage.SoundTypeEnum.VictoryWeapon);
            titleText.text = "完成";
            this.isComplete = true;
            completeFx.SetActive(true);
            TitleBg.color=Color.red;
            // The celebration effect spawns 0.35 units above the completion effect and is parented
            // to the panel.
            GameManage.Instance.GetComponent<EffectManage>().createUIEffect(Effect.EffectTypeEnum.Celebrate, completeFx.transform.position + new Vector3(0,0.35f,0), thiPanel.transform);
        }
        else
        {
            SoundManage.Instance.PlayOnceSound(SoundManage.SoundTypeEnum.FailedWeapon);
            titleText.text = "失败";
            TitleBg.color = Color.gray;
        }
        // All saving and counting is skipped unless at least three message texts are assigned,
        // because indices 0 to 2 are written below.
        if (msgTexts.Length >= 3)
        {
            List<GameStatistics.StatisticsClass> statisticsList = GameStatistics.Instance.StatisticsList;
            //连接数据库，存储数据表StatisticsClass（用name和num做判断）
            int killNum = 0;
            int collectNum = 0;
            int dieNum = 0;
            for (int i = 0; i < statisticsList.Count; i++)
            {
                // Each entry goes to both SaveGameStatistics and SaveCurrBattleStatistics with its
                // name and count.
                MapSceneSqlControl.Instance.SaveGameStatistics(statisticsList[i].Name, statisticsList[i].Num);
                MapSceneSqlControl.Instance.SaveCurrBattleStatistics(statisticsList[i].Name, statisticsList[i].Num);
                // Kills are matched by Type, while stars and deaths are matched by Name. Because
                // this is an else-if chain, a Kill-typed entry is never also counted as Star or
                // Die.
                if (statisticsList[i].Type == "Kill")
                {
                    killNum += statisticsList[i].Num;
                }
                else if (statisticsList[i].Name == "Star")
                {
                    collectNum += statisticsList[i].Num;
                }
                else if (statisticsList[i].Name == "Die")
                {
                    dieNum += statisticsList[i].Num;
                }
            }
            if (isComplete)
            {
                MapSceneSqlControl.Instance.SaveBattleInfo(LevelManage.Instance.BattleId, "CompleteNum", 1);
                // Star 0 means no deaths, star 1 means zero kills and star 2 means every enemy
                // killed. Stars 1 and 2 exclude each other, so at most two are awarded.
                bool[] earnedStars=new bool[3];
                if (dieNum == 0)
                {
                    earnedStars[0] = true;
                    MapSceneSqlControl.Instance.SaveBattleInfo(LevelManage.Instance.BattleId, "NoInjury", 1);
                }
                if(killNum==0)
                {
                    earnedStars[1] = true;
                    MapSceneSqlControl.Instance.SaveBattleInfo(LevelManage.Instance.BattleId, "Peace", 1);
                }
                // This star needs at least one kill and no GameObject left tagged Enemy in the
                // scene; for example, 5 kills with 0 remaining enemies earns it.
                if(killNum>0)
                {
                    GameObject[] enemys = GameObject.FindGameObjectsWithTag("Enemy");
                    if (enemys == null ||enemys.Length <= 0)
                    {
                        earnedStars[2] = true;
                        MapSceneSqlControl.Instance.SaveBattleInfo(LevelManage.Instance.BattleId, "AllDie", 1);
                    }

                }
                // The star reveal runs as a coroutine, so this method returns at once and the
                // texts below fill immediately.
                StartCoroutine(SetStarShow(earnedStars));
            }
            SystemNotice.Instance.ShowSystemNotice("数据保存成功！");
            msgTexts[0].text = killNum.ToString();
            msgTexts[1].text = collectNum.ToString();
            msgTexts[2].text = dieNum.ToString();
        }
    }

    /// <summary>
    /// Each earned star turns yellow, pulses to scale 2 and back, spawns a star effect, then waits
    /// 1 s before the next. Unearned stars are skipped after a one-frame wait. The stars array must
    /// hold at least as many entries as getStars.
    /// </summary>
    IEnumerator SetStarShow(bool[] getStars)
    {
        for (int i = 0; i < getStars.Length; i++)
        {
            if (getStars[i])
            {
                stars[i].GetComponent<Image>().DOColor(Color.yellow, 0.5f);
                stars[i].transform.DOScale(2, 0.5f).SetLoops(2, LoopType.Yoyo);
                GameManage.Instance.GetComponent<EffectManage>().createUIEffect(Effect.EffectTypeEnum.Star, stars[i].transform.position, thiPanel.transform);
                yield return new WaitForSeconds(1);
            }
            else
            {
                yield return null;
            }
        }
    }
    public void OnClickBackBtn()
    {
        GameManage.Instance.player.IsGod = false;
        GameManage.Instance.player.IsPlayerCollisionEnable = true;
        GameManage.Instance.player.IsPlayerControlEnable = true;
        SceneManager.LoadScene(1);
    }
}
