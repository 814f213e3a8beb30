/// <summary>
/// Special effects a weapon puts on a soldier. SoldierBase.SetSpecialEffect takes the value as an
/// int: 1 from the SnailSword, 2 from the PhoenixSword.
/// </summary>
public enum SpecialEffectType
{
    /// <summary>
    /// 减速
    /// </summary>
    Happy = 1,
    /// <summary>
    /// 减血
    /// </summary>
    Slow = 2,
}
