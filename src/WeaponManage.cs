/*
 * Manages the player's weapons as two lists of instances spawned under the player: attack weapons
 * in weaponList and defense pieces in weaponDefenseList. Adding by name finds a prefab in
 * GameManage.Instance.Weapons and instantiates it; attack weapons are then spread over evenly
 * spaced angles, and a defense piece replaces any piece on the same part. ComputeHarmValue lets
 * armor pieces (DefenseType 2) absorb damage before the rest reaches the player, and
 * SetArmorValueShow sends summed armor to UIScoreShow. A negative heart notification destroys all
 * attack weapons after a delay.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeaponManage : MonoSingletonBase<WeaponManage>
{
    public List<GameObject> weaponList;
    public List<GameObject> weaponDefenseList;
    /// <summary>
    /// Delay in seconds between a negative heart notification and the attack weapons being
    /// destroyed.
    /// </summary>
    public float RemoveWeaponTime = 0.5f;

    private void Start()
    {
        GameManage.Instance.WeaponControl.SetActive(false);
        // Runs in Start, so GameManage.Instance and its player must already exist.
        GameManage.Instance.player.OnHeartChangeNotify += Player_OnHeartChangeNotify;
    }

    private void Player_OnHeartChangeNotify(int HeartNum)
    {
        //添加减血则扣除所有武器
        if (HeartNum < 0)
        {
            StartCoroutine(RemovePlayerWeapon());
        }
    }

    IEnumerator RemovePlayerWeapon()
    {
        // The list is read only after the wait, so weapons added during the delay are destroyed as
        // well.
        yield return new WaitForSeconds(RemoveWeaponTime);
        for (int i = 0; i < weaponList.Count; i++)
        {
            Destroy(weaponList[i]);
        }
        // Emptied after the loop so the list holds no references to the destroyed objects.
        weaponList.Clear();
    }


    public void SetPlayerWeaponHarm(float multiValue)
    {
        for (int i = 0; i < weaponList.Count; i++)
        {
            // Multiplies the current Power, so calls compound: two calls with 1.5 give 2.25 times;
            // weapons added later keep their prefab's power.
            weaponList[i].GetComponent<Weapon>().Power *= multiValue;
        }
    }

    /// <summary>
    /// 根据武器GameObject删除武器
    /// </summary>
    /// <param name="weaponObj">要删除的武器对象</param>
    public void RemovePlayerWeapon(GameObject weaponObj)
    {
        // Type 1 lives in weaponList and Type 2 in weaponDefenseList; other types are ignored. The
        // object is only taken out of the list, not destroyed.
        if (weaponObj.GetComponent<Weapon>().Type == 1)
        {
            for (int i = 0; i < weaponList.Count; i++)
            {
                if (weaponList[i] == weaponObj)
                {
                    weaponList.Remove(weaponObj);
                }
            }
        }
        else if (weaponObj.GetComponent<Weapon>().Type == 2)
        {
            for (int i = 0; i < weaponDefenseList.Count; i++)
            {
                if (weaponDefenseList[i] == weaponObj)
                {
                    weaponDefenseList.Remove(weaponObj);
                }
            }
        }
    }



    private void Update()
    {
    }
   

    /// <summary>
    /// Turns the shared control on if any attack weapon is controllable; this method never turns it
    /// off.
    /// </summary>
    private void SetWeaponControl()
    {
        for (int i = 0; i < weaponList.Count; i++)
        {
            if (weaponList[i].GetComponent<Weapon>().isCanControl)
            {
                GameManage.Instance.WeaponControl.SetActive(true);
            }
        }
    }

    #region 增加一个武器
    public void AddWeapon(GameObject WeaponTemp)
    {
        //实例化到场景
        GameObject weapon = Object.Instantiate(WeaponTemp, GameManage.Instance.player.transform);
        // Attack weapons rotate at 4, defense pieces at 10.
        weapon.GetComponent<Weapon>().DirecSpeed = 4;
        weaponList.Add(weapon);

        int nums = weaponList.Count;
        //设置多个武器的旋转分布位置大小固定
        if (nums > 1)
        {
            // Integer division: 3 weapons give 120, so angles 120, 240 and 360; 7 weapons give 51,
            // so the spacing is truncated.
            float direc = 360 / nums;
            for (var i = 0; i < weaponList.Count; i++)
            {
                weaponList[i].GetComponent<Weapon>().ReSetdirection(direc * (i + 1));
            }
        }
        SetWeaponControl();
        //播放音效
        SoundManage.Instance.PlayOnceSound(SoundManage.SoundTypeEnum.EquipWeapon);
    }

    public bool AddWeapon(string weaponName)
    {
        // Find yields null when no prefab has that name, and the method then returns false.
        GameObject weapontemp = GameManage.Instance.Weapons.Find(x => x.GetComponent<Weapon>().WeaponName == weaponName);
        if (weapontemp != null)
        {
            AddWeapon(weapontemp);
            return true;
        }
        return false;
    }
    public void setAllWeaponCreateBomb(bool IscreateBomb, int CreateBombProb)
    {
        for (int i = 0; i < weaponList.Count; i++)
        {
            // Applies only to weapons already equipped, not to ones added later.
            weaponList[i].GetComponent<Weapon>().IscreateBomb = IscreateBomb;
            weaponList[i].GetComponent<Weapon>().CreateBombProb = CreateBombProb;
        }
    }
    #endregion

    #region 增加防御武器
    public void AddDefense(GameObject weaponDefenseTemp)
    {
        //同部位覆盖旧的防御武器，只保留一个
        GameObject theSameWeaponDefense = CheckDefensePart(weaponDefenseTemp.GetComponent<Weapon>().DefensePart);
        // Keeps at most one defense piece per DefensePart.
        if (theSameWeaponDefense != null)
        {
            weaponDefenseList.Remove(theSameWeaponDefense);
            Destroy(theSameWeaponDefense);
           
        }
        //插入
        GameObject weaponDefense = Object.Instantiate(weaponDefenseTemp, GameManage.Instance.player.transform);
        weaponDefense.GetComponent<Weapon>().DirecSpeed = 10;
        weaponDefenseList.Add(weaponDefense);

        SetArmorValueShow();
    }

    GameObject CheckDefensePart(Weapon.DefensePartEnum defensePart)
    {
        // Scans from the end, so the most recently added match is returned.
        for (int i = weaponDefenseList.Count - 1; i >= 0; i--)
        {
            if (weaponDefenseList[i].GetComponent<Weapon>().DefensePart == defensePart)
            {
                return weaponDefenseList[i];
            }
        }
        return null;
    }

    public bool AddDefense(string weaponName)
    {
        GameObject weapondefenseTemp =GameManage.Instance.Weapons.Find(x => x.GetComponent<Weapon>().WeaponName == weaponName);
        if (weapondefenseTemp != null)
        {
            AddDefense(weapondefenseTemp);
            return true;
        }
        return false;
    }
    #endregion

    /// <summary>
    /// Returns the damage left for the player. Armor HP 3 against harm 5: residual -2, HP becomes
    /// 0, harm 2 carries to the next piece. HP 5 against harm 3: HP becomes 2 and harm 0. Empty
    /// armor stays listed and passes damage through unchanged.
    /// </summary>
    public float ComputeHarmValue(float HarmValue)
    {
        if (weaponDefenseList.Count > 0)
        {
            //先检测盔甲值
            for (int i = weaponDefenseList.Count - 1; i >= 0; i--)
            {
                if (weaponDefenseList[i].GetComponent<Weapon>().DefenseType == 2)
                {
                    float ResidualHp = weaponDefenseList[i].GetComponent<Weapon>().HP - HarmValue;
                    weaponDefenseList[i].GetComponent<Weapon>().HP = Mathf.Max(ResidualHp, 0f);
                    if (ResidualHp<0)
                    {
                        HarmValue = -ResidualHp;
                        //继续往玩家生命值中减 比如是2就是玩家血量-2
                    }
                    else if (ResidualHp == 0)
                    {
                        //伤害没有剩余 不用再执行下面的操作
                        HarmValue = 0;
                        break;
                    }
                    else
                    {
                        //不够减了
                        //减剩余盔甲血量
                        HarmValue = 0;
                        break;
                    }
                }
            }

        }
        // Runs even with no armor, showing 0 of 0.
        SetArmorValueShow();

        return HarmValue;
    }


    /// <summary>
    /// 这里对盔甲进行了求和，后期可继续扩展展示每个盔甲部位的值
    /// 将盔甲值设置显示到UI展示脚本中
    /// </summary>
    private void SetArmorValueShow()
    {
        // Totals across all DefenseType 2 pieces; other defense types are not counted.
        float MaxHp = 0;
        float CurrHp = 0;

        if (weaponDefenseList.Count > 0)
        {
            //先检测盔甲值
            for (int i = weaponDefenseList.Count - 1; i >= 0; i--)
            {
                if (weaponDefenseList[i].GetComponent<Weapon>().DefenseType == 2)
                {
                    MaxHp += weaponDefenseList[i].GetComponent<Weapon>().MaxHp;
                    CurrHp += weaponDefenseList[i].GetComponent<Weapon>().HP;
                }
            }

        }
        UIScoreShow.Instance.MaxArmorValue = MaxHp;
        UIScoreShow.Instance.CurrArmorValue = CurrHp;
    }
}
