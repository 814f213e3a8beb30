using UnityEngine;

public class MagicCircleManage : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Clones the first template of the given type under the "MagicCircles" object; nothing is
    /// created if no template matches, and that object must exist or Find returns null.
    /// </summary>
    public void CreateMagicCircle(MagicCircle.MagicTypeEnum magicType,Vector3 createPos)
    {
        GameObject magicCircle = GameManage.Instance.magicCircleTempList.Find(x => x.GetComponent<MagicCircle>().MagicType == magicType);
        if (magicCircle != null)
        {

            Transform circleParent = GameObject.Find("MagicCircles").transform;
            Instantiate(magicCircle, createPos, Quaternion.identity, circleParent);
        }
    }
}
