/*
 * Serializable settings for one crop kind, edited in the Inspector and read by Cropland: its
 * weight in the random pick, the sprite shown while growing, seconds to mature, and the effects
 * granted on harvest, which last EffectTime seconds.
 */
using UnityEngine;
[System.Serializable]
public class Crop
{
    /// <summary>
    /// 种子类型
    /// </summary>
    public enum CropTypeEnum
    {
        Coffee,
        PlumBlossom,
        Datura,
        Bianhua,
        WinterJasmine,
    }
    /// <summary>
    /// 农头类型
    /// </summary>
    [SerializeField]
    private CropTypeEnum cropType;
    /// <summary>
    /// 农头图
    /// </summary>
    [SerializeField]
    public Sprite cropSprite;
    /// <summary>
    /// 农头名称
    /// </summary>
    [SerializeField]
    private string cropName;
    /// <summary>
    /// 农头效果：视角增加
    /// </summary>
    [SerializeField]
    private bool isCameraEx;
    /// <summary>
    /// 出现概率
    /// </summary>
    [SerializeField]
    private float probaility;
    /// <summary>
    /// 农头效果：加速效果（倍率）
    /// </summary>
    [SerializeField]
    private float speedEffect = 1;
    /// <summary>
    /// 农头效果：伤痛效果（倍率）
    /// </summary>
    [SerializeField]
    private float harmEffect = 1;
    /// <summary>
    /// 农头效果持续时间（s）
    /// </summary>
    [SerializeField]
    private float effectTime = 30;
    /// <summary>
    /// 农头成熟时间（s）
    /// </summary>
    [SerializeField]
    private float matureTime = 200;


    public CropTypeEnum CropType { get => cropType; set => cropType = value; }
    public string CropName { get => cropName; set => cropName = value; }
    /// <summary>
    /// Speed and harm are multipliers where the default 1 means no effect; Cropland adds a buff
    /// entry only for values other than 1.
    /// </summary>
    public float SpeedEffect { get => speedEffect; set => speedEffect = value; }
    public float HarmEffect { get => harmEffect; set => harmEffect = value; }
    public float EffectTime { get => effectTime; set => effectTime = value; }
    public float MatureTime { get => matureTime; set => matureTime = value; }
    public bool IsCameraEx { get => isCameraEx; set => isCameraEx = value; }
    /// <summary>
    /// Probaility is a relative weight, not a percent: Cropland compares it only against the sum of
    /// all crops' weights.
    /// </summary>
    public float Probaility { get => probaility; set => probaility = value; }
}
