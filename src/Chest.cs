/*
 * Handles a chest that opens when the player collides with it, as long as no key is required and
 * it is not already open. Opening swaps in the open sprite and shows a ray sprite that fades out
 * over five seconds while Update spins it. It also plays a sound and asks DropManage to create
 * drops from dropClasses at the chest's position.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Chest : MonoBehaviour {
    public GameObject rayObj;
    [SerializeField]private ChestTypeEnum chestType;
    [SerializeField] private bool isUseKey;
    [SerializeField] private bool isOpened;
    [SerializeField] private Sprite OpenSprite;
    private float rayDirection;
    [SerializeField] private List<DropClass> dropClasses;

    public bool IsOpened
    {
        get
        {
            return isOpened;
        }

        set
        {
            isOpened = value;
        }
    }

    // Use this for initialization
    void Start () {
        rayObj.SetActive(false);
        // rayDirection stores the negated z angle, so Turn can increase it and write it back
        // negated. This rotates the ray clockwise at 20 degrees per second.
        rayDirection = -rayObj.transform.localEulerAngles.z;
	}
	
	// Update is called once per frame
	void Update () {
        Turn();
    }
    protected void Turn()
    {
        if (IsOpened)
        {
            rayDirection += Time.deltaTime * 20;
            rayObj.transform.localEulerAngles = new Vector3(0,0,-rayDirection);
        }
        
    }
    void SetSprite(bool isOpen)
    {
        if(isOpen)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = OpenSprite;
        }
    }
    void OpenChest(bool isOpen)
    {
        IsOpened = true;
        SetSprite(isOpen);
        rayObj.SetActive(true);
        rayObj.GetComponent<SpriteRenderer>().DOColor(new Color(1, 1, 1, 0), 5);
        SoundManage.Instance.PlayOnceSound(SoundManage.SoundTypeEnum.OpenChesk);
    }
    void OnCollisionEnter2D(Collision2D other)
    {
        Debug.Log("Chest-Collision：" + other.gameObject.name + " by " + this.gameObject.name + " time: " + Time.time);
        // The IsOpened check stops repeated collisions from dropping items again.
        if (other.gameObject.name == "player" && !isUseKey && !IsOpened)
        {
            OpenChest(true);
            DropManage.Instance.CreateDropItemBySiglePro(dropClasses, transform.position);
        }
    }

    public enum ChestTypeEnum
    {
        Wood,
        Silver,
        Gold

    }
}
