/*
 * Creates effect objects from GameManage's template list, taking the first template whose Effect
 * component has the requested type; an unknown type creates nothing. Each created effect removes
 * itself after its own destoryTime.
 */
using UnityEngine;

/// <summary>
/// 生成物体
/// </summary>

public class EffectManage : MonoSingletonBase<EffectManage>
{
    private void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {

    }
    public void createEffect(Effect.EffectTypeEnum effectTypeEnum, Vector3 createPos)
    {
        var effect = GameManage.Instance.effectTempList.Find(x => x.GetComponent<Effect>().EffectType == effectTypeEnum);
        if (effect != null)
        {
            // Plain effects go under the scene object named Effects; the other two overloads take
            // the parent from the caller.
            var createParent = GameObject.Find("Effects").transform;
            GameObject.Instantiate(effect, createPos, Quaternion.identity, createParent);
        }
    }
    public void createEffect(Effect.EffectTypeEnum effectTypeEnum, Vector3 createPos, Transform Createtransform)
    {
        var effect = GameManage.Instance.effectTempList.Find(x => x.GetComponent<Effect>().EffectType == effectTypeEnum);
        if (effect != null)
        {
            GameObject.Instantiate(effect, createPos, Quaternion.identity, Createtransform);
        }
    }
    /// <summary>
    /// Behaves the same as the overload above, with the caller choosing the parent transform.
    /// </summary>
    public void createUIEffect(Effect.EffectTypeEnum effectTypeEnum, Vector3 createPos,Transform ParentTrans)
    {
        var effect = GameManage.Instance.effectTempList.Find(x => x.GetComponent<Effect>().EffectType == effectTypeEnum);
        if (effect != null)
        {
            GameObject.Instantiate(effect, createPos, Quaternion.identity, ParentTrans);
        }
    }
}
