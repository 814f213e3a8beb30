/*
 * Drop holds what a pickup gives: its reward type, name, icon and tint, with the tint defaulting
 * to white. DropItem shows that icon and tint at start. When an object named exactly player
 * collides with it, it passes the Drop to DropManage.
 */
using UnityEngine;
using UnityEngine.UI;
[System.Serializable]
public class Drop
{
    [SerializeField]
    private RewardManage.RewardType rewardType;
    [SerializeField]
    private string dropName;
    [SerializeField]
    private Sprite dropItemIcon;
    [SerializeField]
    private Color dropItemColor = Color.white;

    public RewardManage.RewardType RewardType { get => rewardType; set => rewardType = value; }
    public string DropName { get => dropName; set => dropName = value; }
    public Sprite DropItemIcon { get => dropItemIcon; set => dropItemIcon = value; }
    public Color DropItemColor { get => dropItemColor; set => dropItemColor = value; }


}

public class DropItem : MonoBehaviour
{
    public GameObject dropSpriteObj;
    [SerializeField]
    private Drop drop;

    public Drop Drop { get => drop; set => drop = value; }

    // Start is called before the first frame update
    void Start()
    {
        SetDropShow();
    }

    private void SetDropShow()
    {
        // Drop must be assigned before Start runs, as DropManage does right after instantiating.
        dropSpriteObj.GetComponent<SpriteRenderer>().sprite = Drop.DropItemIcon;
        dropSpriteObj.GetComponent<SpriteRenderer>().color = Drop.DropItemColor;
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.name == "player")
        {           
            // The pickup stays in the world when the reward is refused, so the player can touch it
            // again later.
            if(DropManage.Instance.RewardDrop(Drop))
                Destroy(gameObject);
        }
        else
        { }
    }
}
