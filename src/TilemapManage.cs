/*
 * Answers whether a tile exists at a cell of a tilemap. IsNeighbour checks a cell of a given
 * tilemap, while IsInTileMap converts a world position to a cell of the Tilemap on this same
 * GameObject and checks that cell.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

[CreateAssetMenu]
public class TilemapManage : MonoBehaviour
{
    [SerializeField]
    private CreateItemClass createItem;


    public CreateItemClass CreateItem { get => createItem; set => createItem = value; }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public bool IsNeighbour(Vector3Int position, ITilemap tilemap)
    {
        TileBase tile = tilemap.GetTile(position);

        if (tile != null)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    public bool IsInTileMap(Vector3 postion)
    {
        // Needs a Tilemap component on this GameObject; any point inside a painted cell counts.
        Vector3Int pos = GetComponent<Tilemap>().WorldToCell(postion);

        TileBase tile = GetComponent<Tilemap>().GetTile(pos);

        if(tile != null)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

}
