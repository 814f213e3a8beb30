/*
 * Serializable data record for one buffer: an ID, paired lists of effect kinds and effect values,
 * a reward type, display name, description, icon and icon color, an optional time limit and a
 * good/bad flag. It holds no logic of its own; BufferManage reads the ID, name, types and values
 * to apply and undo effects, and BufferItem reads the icon, color and time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Buffer
{
    public enum BufferTypeEnum
    {   /// <summary>
        /// 玩家移动速度 
        /// </summary>
        PlayerSpeed,
        /// <summary>
        /// 玩家武器伤害
        /// </summary>
        PlayerHarm,
        /// <summary>
        /// 特效
        /// </summary>
        ViewEffect,
    }

    [SerializeField]
    private string bufferID;
    /// <summary>
    /// Effect kinds line up by index with bufferValues; a kind whose index has no matching value is
    /// skipped when the buffer is applied or ended.
    /// </summary>
    [SerializeField]
    //效果（可以多个）
    private List<BufferTypeEnum> bufferTypes;
    /// <summary>
    /// Each value is a factor for the kind at the same index, e.g. kinds [PlayerSpeed, PlayerHarm]
    /// with values [1.5, 2]. A value of zero makes the end step divide by zero.
    /// </summary>
    [SerializeField]
    //效果值（可以多个）
    private List<float> bufferValues;

    //奖励类型
    [SerializeField]
    private RewardManage.RewardType rewardType;

    /// <summary>
    /// 名称
    /// </summary>
    [SerializeField]
    private string bufferName;
    /// <summary>
    /// 介绍
    /// </summary>
    [SerializeField]
    private string bufferInfo;

    /// <summary>
    /// 是否是限时的
    /// </summary>
    [SerializeField]
    private bool isUseBufferTime;
    /// <summary>
    /// 限时的水须增加限时的秒数
    /// </summary>
    [SerializeField]
    private float bufferTime;

    /// <summary>
    /// 正面buff或者负面buff
    /// </summary>
    [SerializeField]
    private bool isGoodBuffer;

    [SerializeField]
    /// <summary>
    /// buffer图标
    /// </summary>
    private Sprite bufferIcon;

    [SerializeField]
    /// <summary>
    /// buffer图标的颜色
    /// </summary>
    private Color iconColor;

    /// <summary>
    /// The ID is matched as a string in the manager's begin and end switches and when removing
    /// buffers, so buffers with equal IDs are treated as the same buffer.
    /// </summary>
    public string BufferID { get => bufferID; set => bufferID = value; }
    public string BufferName { get => bufferName; set => bufferName = value; }
    /// <summary>
    /// Seconds the buffer lasts; only read when IsUseBufferTime is true, and it must be above zero
    /// because the countdown divides by it.
    /// </summary>
    public float BufferTime { get => bufferTime; set => bufferTime = value; }
    public Sprite BufferIcon { get => bufferIcon; set => bufferIcon = value; }
    public Color IconColor { get => iconColor; set => iconColor = value; }
    public RewardManage.RewardType RewardType { get => rewardType; set => rewardType = value; }
    public bool IsGoodBuffer { get => isGoodBuffer; set => isGoodBuffer = value; }
    public bool IsUseBufferTime { get => isUseBufferTime; set => isUseBufferTime = value; }
    public List<BufferTypeEnum> BufferTypes { get => bufferTypes; set => bufferTypes = value; }
    public List<float> BufferValues { get => bufferValues; set => bufferValues = value; }
}
