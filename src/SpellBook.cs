using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Spells cast by standing still: 0 the transfer door, 1 the altar, 2 the complete door, 3 the
/// cropland. One cast bar is shared, so a new cast replaces the one shown.
/// </summary>
public class SpellBook : MonoBehaviour
{
    [SerializeField]
    private Spell[] spells;
    /// <summary>
    /// 吟唱条（整体显示或隐藏）
    /// </summary>
    [SerializeField]
    private GameObject castingBar;
    [SerializeField]
    private Image castingBarFill;
    [SerializeField]
    private Image spellIcon;
    [SerializeField]
    private Text spellName;

    private Coroutine spellRoutine;

    /// <summary>
    /// 开始吟唱，显示吟唱条
    /// </summary>
    /// <param name="spellIndex"></param>
    /// <returns></returns>
    public Spell CastSpedd(int spellIndex)
    {
        // Any cast still running is stopped, so the bar starts again from empty.
        StopCasting();

        castingBarFill.fillAmount = 0;
        castingBarFill.color = spells[spellIndex].Barcolor;
        spellIcon.sprite = spells[spellIndex].Icon;
        spellName.text = spells[spellIndex].Name;
        castingBar.SetActive(true);

        spellRoutine = StartCoroutine(Progress(spellIndex));

        return spells[spellIndex];
    }

    public float GetCastTime(int spellIndex)
    {
        return spells[spellIndex].CastTime;
    }

    //吟唱条随时间填满
    private IEnumerator Progress(int spellIndex)
    {
        float castTime = spells[spellIndex].CastTime;
        float timePassed = 0;
        while (timePassed < castTime)
        {
            castingBarFill.fillAmount = timePassed / castTime;
            yield return null;
            timePassed += Time.deltaTime;
        }
        // A full bar stays shown until StopCasting hides it.
        castingBarFill.fillAmount = 1;
        spellRoutine = null;
    }

    /// <summary>
    /// 停止吟唱，隐藏吟唱条
    /// </summary>
    public void StopCasting()
    {
        if (spellRoutine != null)
        {
            StopCoroutine(spellRoutine);
            spellRoutine = null;
        }
        castingBar.SetActive(false);
    }
}
