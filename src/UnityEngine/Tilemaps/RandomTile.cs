/*
 * Chooses a sprite for each tilemap cell from m_Sprites by hashing the cell's x and y into a seed,
 * so a given cell gets the same sprite every time the tile is refreshed.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

namespace UnityEngine.Tilemaps
{
    [System.Serializable]
    [CreateAssetMenu(fileName = "New Random Tile", menuName = "Tiles/Random Tile")]
    public class RandomTile : Tile
    {
        [SerializeField]
        public Sprite[] m_Sprites;

        public override void GetTileData(Vector3Int location, ITilemap tileMap, ref TileData tileData)
        {
            base.GetTileData(location, tileMap, ref tileData);
            if (m_Sprites != null && m_Sprites.Length > 0)
            {
                long hash = location.x;
                hash = hash + 2882343476L + (hash << 15);
                hash = (hash + 159903659L) ^ (hash >> 11);
                hash = hash ^ location.y;
                hash = hash + 1185682173L + (hash << 7);
                hash = (hash + 3197579439L) ^ (hash << 11);
                // Reseeds Unity's shared random generator with the hash, so the following
                // Random.value depends only on the cell position.
                Random.InitState((int)hash);
                tileData.sprite = m_Sprites[(int)(m_Sprites.Length * Random.value)];
            }
        }
    }
}
