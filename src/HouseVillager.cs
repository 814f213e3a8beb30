/*
 * On Start, picks the item that a villager's house shows hanging, and later hands it out.
 * DropManage's probability roll picks the item from dropClasses, and its icon is found by name in
 * GameManage's dropBook. GiveHagingObj spawns that drop nearby and makes the hanging sprite
 * transparent.
 */
using System.Collections.Generic;
using UnityEngine;

public class HouseVillager : MonoBehaviour
{
    public GameObject hangingObj;
    [SerializeField]
    private string hagingName;
    [SerializeField]
    private List<DropClass> dropClasses;

    public string HagingName { get => hagingName; set => hagingName = value; }

    // Start is called before the first frame update
    void Start()
    {
        SetHagingObj();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void SetHagingObj()
    {
        int dropIndex = DropManage.Instance.CreateDropItemIndexByPro(dropClasses, hangingObj.transform.position);
        // A negative index means no item was picked, so the sprite and HagingName keep their
        // inspector values.
        if (dropIndex >= 0)
        {
            var d=MonoSingletonBase < GameManage >.Instance.dropBook.Find(x => x.DropName == dropClasses[dropIndex].DropName);
            if (d != null)
            {
                hangingObj.GetComponent<SpriteRenderer>().sprite = d.DropItemIcon;
                this.HagingName = d.DropName;
            }
        }
    }

    public void GiveHagingObj()
    {
        DropManage.Instance.CreateDropItem(HagingName, this.gameObject.transform.position+new Vector3(-0.1f,-0.2f), true);
        // Color.clear hides the sprite while the object stays active.
        hangingObj.GetComponent<SpriteRenderer>().color = Color.clear;
    }
}
