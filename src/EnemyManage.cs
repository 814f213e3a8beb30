using UnityEngine;

public class EnemyManage : MonoSingletonBase<EnemyManage>
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public void CreateEnemy(string enemyName, Vector3 createPos)
    {
        // Templates are matched on the enemyName field of their SoldierBase; unknown names spawn
        // nothing. Each call searches for the Enemys object, which must exist.
        GameObject tempObj = GameManage.Instance.EnemyTempList.Find(x => x.GetComponent<SoldierBase>().enemyName == enemyName);
        if (tempObj != null)
        {
            Transform enemyParentTrans = GameObject.Find("Enemys").transform;
            Instantiate(tempObj, createPos, Quaternion.identity, enemyParentTrans);

            //制造烟雾
            GameManage.Instance.GetComponent<EffectManage>().createEffect(Effect.EffectTypeEnum.Die_smoke, createPos);
        }
    }

}
