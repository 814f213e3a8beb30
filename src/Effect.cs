using UnityEngine;

/// <summary>
/// A visual effect that destroys itself destoryTime seconds after it starts.
/// </summary>
public class Effect : MonoBehaviour
{
    public enum EffectTypeEnum
    {
        Die_smoke,
        Star,
        Celebrate,
        Bleed,
        KnifeTrace,
        KnifeTraceWithBleed,
        EnemyDie,
        ChaosAttachment,

    }
    [SerializeField]
    private EffectTypeEnum effectType;
    [SerializeField]
    private float destoryTime = 2;
    public EffectTypeEnum EffectType { get => effectType; set => effectType = value; }

    // Start is called before the first frame update
    void Start()
    {
        Destroy(gameObject, destoryTime);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
