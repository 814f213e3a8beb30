/*
 * Central audio player with one looping source for background music, one source for one-shot
 * effects, and three mixer volumes stored in PlayerPrefs. Clips are looked up by enum in the
 * serialized bgms and effectSounds lists. Effect sounds can be played at a fixed level or scaled
 * by their distance from the player, so distant events are quieter or silent. Volumes are set on a
 * 0 to 100 scale, and each property setter converts them to mixer decibels.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManage : MonoSingletonBase<SoundManage>
{
    public enum SoundTypeEnum
    {
        Click, // 点击
        EquipWeapon, // 装备武器
        Shoot, // 射击
        Die, // 死亡
        Hurt, // 受伤
        GetItem, // 拾取
        OpenChesk,// 开箱
        VictoryWeapon,// 武器胜利
        FailedWeapon,// 武器失败
        Crash,// 碰撞
        Explode, // 爆炸
        HitArmor, // 撞护甲
        LasterBeam // 激光束声音
    }
    public enum BgmTypeEnum
    {
        Normal,
        Boss
    }
    [System.Serializable]
    public class BgmSound
    {

        [SerializeField]
        private BgmTypeEnum bgmType; // 类型
        [SerializeField]
        private AudioClip bgmSoundClip; // 声音


        public BgmTypeEnum BgmType
        {
            get
            {
                return bgmType;
            }

            set
            {
                bgmType = value;
            }
        }

        public AudioClip BgmSoundClip
        {
            get
            {
                return bgmSoundClip;
            }

            set
            {
                bgmSoundClip = value;
            }
        }
    }
    [System.Serializable]
    public class EffectSound
    {
        [SerializeField]
        private SoundTypeEnum soundType; // 类型
        [SerializeField]
        private AudioClip effectSoundClip; // 声音

        #region 属性
        public AudioClip EffectSoundClip
        {
            get
            {
                return effectSoundClip;
            }

            set
            {
                effectSoundClip = value;
            }
        }

        public SoundTypeEnum SoundType
        {
            get
            {
                return soundType;
            }

            set
            {
                soundType = value;
            }
        }
        #endregion

    }



    /// <summary>
    /// 背景声音列表
    /// </summary>
    public List<BgmSound> bgms;

    /// <summary>
    /// 特效声音列表
    /// </summary>
    public List<EffectSound> effectSounds;

    /// <summary>
    /// 背景声音源 -带循环播放的声音
    /// </summary>
    public AudioSource audioSourceBGM;
    /// <summary>
    /// 特效声音源
    /// </summary>
    public AudioSource audioSourceEffect;

    /// <summary>
    /// 声音调节器
    /// </summary>
    public UnityEngine.Audio.AudioMixer audioMixer;

    #region 属性

    /// <summary>
    /// 背景声大小
    /// </summary>
    private float bgmVolume;

    public float BgmVolume
    {
        get
        {
            return bgmVolume;
        }
        set
        {
            bgmVolume = value;
            // Maps 0..100 linearly onto -80..0 dB on the exposed mixer parameter: 100 gives 0, 50
            // gives -40 and 0 gives -80. Master and effect volume use the same formula.
            audioMixer.SetFloat("bgmVolume", -80 * (100 - BgmVolume) / 100);
        }
    }


    /// <summary>
    /// 主音量声音大小
    /// </summary>
    private float masterVolume;

    public float MasterVolume
    {
        get
        {
            return masterVolume;
        }
        set
        {
            masterVolume = value;
            audioMixer.SetFloat("masterVolume", -80 * (100 - MasterVolume) / 100);
        }
    }

    /// <summary>
    /// 特效声音大小
    /// </summary>
    private float effectVolume;

    public float EffectVolume
    {
        get
        {
            return effectVolume;
        }
        set
        {
            effectVolume = value;
            audioMixer.SetFloat("effectVolume", -80 * (100 - EffectVolume) / 100);
        }
    }
    #endregion

    #region 换算距离调整音量
    [SerializeField]
    private float minDistance;// 边距
    /// <summary>
    /// These are the distances from the player where effect falloff begins and where it reaches
    /// silence; PlayOnceSoundWithPoint uses them.
    /// </summary>
    [SerializeField]
    private float maxDiatance;// 边距
    #endregion

    #region 方法
    private void Awake()
    {
        audioSourceBGM.loop = true;
        audioSourceBGM.volume = 1;
        // Awake starts the Normal track immediately, so bgms needs an entry of that type before
        // the scene starts.
        PlayBgm(BgmTypeEnum.Normal);

        audioSourceEffect.loop = false;
        audioSourceEffect.volume = 1;
    }

    // Start is called before the first frame update
    void Start()
    {

    }




    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 播放背景声音
    /// </summary>
    public void PlayBgm(BgmTypeEnum bgmType)
    {
        // Takes the first entry of the requested type, so the list needs one entry for every type
        // that is played.
        BgmSound bgmSound = bgms.Find(x => x.BgmType == bgmType);
        audioSourceBGM.clip = bgmSound.BgmSoundClip;
        audioSourceBGM.Play();
    }

    /// <summary>
    /// 播放声音
    /// </summary>
    public void PlayOnceSound(SoundTypeEnum _soundType)
    {
        EffectSound effectSound = effectSounds.Find(x => x.SoundType == _soundType);
        // PlayOneShot layers the clip over any effect already playing on the shared source instead
        // of replacing it.
        audioSourceEffect.PlayOneShot(effectSound.EffectSoundClip);
    }

    /// <summary>
    /// 播放声音
    /// </summary>
    /// <param name="soundPos">Vector3 位置</param>
    public void PlayOnceSoundWithPoint(SoundTypeEnum _soundType, Vector3 soundPos)
    {
        // Uses 1, full volume, as the ceiling.
        PlayOnceSoundWithPoint(_soundType, soundPos, 1);

    }

    /// <summary>
    /// 播放声音
    /// </summary>
    /// <param name="soundPos">Vector3 位置</param>
    /// <param name="maxVolume">float 最大声音值（范围0-1）</param>
    public void PlayOnceSoundWithPoint(SoundTypeEnum _soundType, Vector3 soundPos,float maxVolume)
    {
        EffectSound effectSound = effectSounds.Find(x => x.SoundType == _soundType);
        float diatance= (soundPos - GameManage.Instance.player.transform.position).magnitude;//主角距离

        // Linear falloff between minDistance and maxDiatance from the player. Example: minDistance
        // 2, maxDiatance 12, maxVolume 1 and a distance of 7 give 1 - 5/10 = 0.5. At 2 or closer
        // the value reaches maxVolume; at 12 or farther it drops to 0.
        float playVolume = maxVolume - (diatance - minDistance)/(maxDiatance - minDistance);
        // Clamped to 0..maxVolume. Sounds that end up at 0 are not played at all.
        playVolume = playVolume > maxVolume ? maxVolume : (playVolume < 0 ? 0 : playVolume);
        if (playVolume>0)
        {
           audioSourceEffect.PlayOneShot(effectSound.EffectSoundClip, playVolume);
        }
  
    }
    public void SaveSoundPrefs()
    {
        // Stores the three values on the 0 to 100 scale; LoadSoundPrefs reads the same keys back.
        PlayerPrefs.SetFloat("MasterSound", MasterVolume);
        PlayerPrefs.SetFloat("BgmSound", BgmVolume);
        PlayerPrefs.SetFloat("EffectSound", EffectVolume);
    }

    /// <summary>
    /// 从硬盘上获取声音设置信息
    /// </summary>
    public void LoadSoundPrefs()
    {
        // Each assignment goes through its property setter, so the mixer is updated too. A key
        // that was never saved reads as 0, which maps to -80 dB. LevelManage calls this method
        // from its Awake.
        MasterVolume = PlayerPrefs.GetFloat("MasterSound");
        BgmVolume = PlayerPrefs.GetFloat("BgmSound");
        EffectVolume = PlayerPrefs.GetFloat("EffectSound");
    }
    #endregion
}
