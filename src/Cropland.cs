/*
 * Runs one crop plot. At start it picks a crop kind by weight from the game's crop list, then
 * grows its sprites from 0.1 toward full scale over the crop's MatureTime, playing a particle
 * effect once mature. While the plot is mature, a player standing in the trigger starts casting
 * spell 3. Once the stay exceeds that spell's cast time, the plot is harvested, resetting growth
 * and handing the crop's effects to BufferManage as a timed buff. Leaving the trigger cancels the
 * cast.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class Cropland : MonoBehaviour
{
    public GameObject[] cropObjs;
    Crop chooseCrop;
    public ParticleSystem ex_Mature;
    bool isMature = false;

    /// <summary>
    /// Setting this starts or stops the maturity particles, so ex_Mature must be assigned.
    /// </summary>
    public bool IsMature
    {
        get => isMature;
        set
        {
            isMature = value;
            if (IsMature)
            {
                ex_Mature.Play();
            }
            else
            {
                ex_Mature.Stop();
            }
        }
    }
    // Start is called before the first frame update
    // Update is called once per frame
    float timer;
    /// <summary>
    /// Throttles scale updates to one per half second of growth.
    /// </summary>
    float growTimer;

    /// <summary>
    /// isSpelling marks a cast already started, and isStaying blocks a second harvest in the same
    /// stay. Both clear only on trigger exit.
    /// </summary>
    bool isSpelling;
    bool isStaying;
    float StayTime = 0;
    private void Start()
    {
        ex_Mature.Stop();
        SetCropShow();
    }

    void Update()
    {
        // A plot that picked no crop stays empty.
        if (chooseCrop != null)
            CropGrowing();
    }

    private void SetCropShow()
    {
        var cropList = GameManage.Instance.crops;
        List<DropClass> dropClasses = new List<DropClass>();

        for (int i = 0; i < cropList.Count; i++)
        {
            DropClass dropClass = new DropClass();

            dropClass.DropName = cropList[i].CropName;
            dropClass.DropPro = cropList[i].Probaility;
            dropClasses.Add(dropClass);
        }
        // Weights are compared against their sum, so a crop with weight 3 in a list totalling 10
        // is chosen 30% of the time; -1 leaves the plot empty.
        int dropEvent = DropManage.Instance.CreateDropItemIndexByPro(dropClasses, transform.position);

        if (dropEvent >= 0)
        {
            // Maps the index back by name; with duplicate names the first crop in the list wins.
            var cropFind = cropList.Find(x => x.CropName == dropClasses[dropEvent].DropName);
            if (cropFind != null)
            {
                chooseCrop = cropFind;
                for (int i = 0; i < cropObjs.Length; i++)
                {
                    // Each crop object shows its sprite on its first child and starts at one tenth
                    // scale.
                    cropObjs[i].transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = cropFind.cropSprite;
                    cropObjs[i].transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                }
            }
        }
    }

    private void CropGrowing()
    {
        timer += Time.deltaTime;
        if (timer <= chooseCrop.MatureTime && !IsMature)
        {
            growTimer += Time.deltaTime;
            if (growTimer >= 0.5f)
            {
                growTimer = 0;
                // Scale rises linearly with elapsed time: with MatureTime 200 and timer 100, 0.1 +
                // 100 × 0.9 / 200 = 0.55.
                SetcropsScale(0.1f + (timer * 0.9f / chooseCrop.MatureTime));
            }
        }
        // Only the first frame past MatureTime flips maturity; after that IsMature keeps both
        // branches off until harvest.
        if (timer >= chooseCrop.MatureTime && !IsMature)
        {
            IsMature = true;
        }

    }

    private void SetcropsScale(float scaleValue)
    {
        for (int i = 0; i < cropObjs.Length; i++)
        {
            cropObjs[i].transform.localScale = new Vector3(scaleValue, scaleValue, scaleValue);
        }
    }
    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.name.Contains("player") && IsMature)
        {
            if (!isSpelling)
            {
                isSpelling = true;
                GameManage.Instance.spellBook.CastSpedd(3);
            }

            StayTime += Time.deltaTime;

            // The stay timer counts only while the plot is mature and the player is inside; the
            // cast time is read from the spell book for the same spell id 3.
            if (StayTime > GameManage.Instance.spellBook.GetCastTime(3) && !isStaying)
            {
                isStaying = true;
                StayTime = 0;
                GameManage.Instance.spellBook.StopCasting();
                // Resetting timer restarts growth, but the sprites keep their grown scale until
                // the next half-second update.
                timer = 0;
                IsMature = false;
                Buffer buffer = new Buffer();

                buffer.BufferID = chooseCrop.CropType.ToString();
                // BufferTypes and BufferValues are parallel lists: each added type is followed by
                // its value, with 1 as the value for the view effect.
                buffer.BufferTypes = new List<Buffer.BufferTypeEnum>();
                buffer.BufferValues = new List<float>();
                if (chooseCrop.SpeedEffect != 1)
                {
                    buffer.BufferTypes.Add(Buffer.BufferTypeEnum.PlayerSpeed);
                    buffer.BufferValues.Add(chooseCrop.SpeedEffect);
                }
                if (chooseCrop.HarmEffect != 1)
                {
                    buffer.BufferTypes.Add(Buffer.BufferTypeEnum.PlayerHarm);
                    buffer.BufferValues.Add(chooseCrop.HarmEffect);
                }
                if (chooseCrop.IsCameraEx)
                {
                    buffer.BufferTypes.Add(Buffer.BufferTypeEnum.ViewEffect);
                    buffer.BufferValues.Add(1);
                }

                buffer.BufferName = chooseCrop.CropName;
                buffer.BufferTime = chooseCrop.EffectTime;
                buffer.IsUseBufferTime =true;
                buffer.RewardType = RewardManage.RewardType.Give;
                buffer.BufferIcon = chooseCrop.cropSprite;
                buffer.IconColor = Color.white;
                BufferManage.Instance.CreateBuffer(buffer, false);
            }
        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.name.Contains("player"))
        {
            StayTime = 0;
            isStaying = false;
            isSpelling = false;
            GameManage.Instance.spellBook.StopCasting();
        }
    }
}
