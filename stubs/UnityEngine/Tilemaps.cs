// Stands in for UnityEngine.Tilemaps: tile assets (TileBase, Tile), the data a tile hands over when
// drawn (TileData), the read-only map view a tile gets (ITilemap) and the Tilemap component that holds
// tiles by cell. Cells are 1 unit square; nothing is drawn, but GetSprite asks the tile as drawing would.
using System.Collections.Generic;

namespace UnityEngine.Tilemaps
{
    /// <summary>What a tile tells the map to draw in a cell.</summary>
    public struct TileData
    {
        public Sprite sprite;
        public Color color;
    }

    /// <summary>Base of all tile assets.</summary>
    public class TileBase : ScriptableObject
    {
        /// <summary>Fills in what to draw at position. The base draws nothing.</summary>
        public virtual void GetTileData(Vector3Int position, ITilemap tilemap, ref TileData tileData)
        {
        }
    }

    /// <summary>A tile that draws one sprite in its colour.</summary>
    public class Tile : TileBase
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Color m_Color = new Color(1, 1, 1, 1);

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public override void GetTileData(Vector3Int position, ITilemap tilemap, ref TileData tileData)
        {
            tileData.sprite = m_Sprite;
            tileData.color = m_Color;
        }
    }

    /// <summary>The view of a Tilemap that is passed to a tile's GetTileData.</summary>
    public class ITilemap
    {
        private readonly Tilemap map;

        internal ITilemap(Tilemap map)
        {
            this.map = map;
        }

        public TileBase GetTile(Vector3Int position) => map != null ? map.GetTile(position) : null;

    }

    /// <summary>
    /// Tiles by cell. A cell is 1 unit square with its corner at the map's position; WorldToCell
    /// floors x and y (z is 0).
    /// </summary>
    public class Tilemap : Component
    {
        // Parallel lists so that a copied map keeps its own tiles.
        [SerializeField] private List<Vector3Int> m_Cells = new List<Vector3Int>();
        [SerializeField] private List<TileBase> m_Tiles = new List<TileBase>();

        /// <summary>Puts tile in the cell; null empties it.</summary>
        public void SetTile(Vector3Int position, TileBase tile)
        {
            int i = m_Cells.IndexOf(position);
            if (i >= 0)
            {
                m_Cells.RemoveAt(i);
                m_Tiles.RemoveAt(i);
            }
            if ((object)tile != null)
            {
                m_Cells.Add(position);
                m_Tiles.Add(tile);
            }
        }

        /// <summary>The tile in the cell, or null.</summary>
        public TileBase GetTile(Vector3Int position)
        {
            int i = m_Cells.IndexOf(position);
            return i >= 0 && m_Tiles[i] != null ? m_Tiles[i] : null;
        }

        /// <summary>The cell holding the world point: floor of x and y relative to the map's position.</summary>
        public Vector3Int WorldToCell(Vector3 worldPosition)
        {
            Vector3 origin = transform != null ? transform.position : Vector3.zero;
            return new Vector3Int((int)System.Math.Floor(worldPosition.x - origin.x),
                                  (int)System.Math.Floor(worldPosition.y - origin.y), 0);
        }

        /// <summary>The sprite drawn in the cell: the tile's GetTileData is asked, as when drawing.</summary>
        public Sprite GetSprite(Vector3Int position)
        {
            TileBase tile = GetTile(position);
            if (tile == null) return null;
            TileData data = new TileData { sprite = null, color = new Color(1, 1, 1, 1) };
            tile.GetTileData(position, new ITilemap(this), ref data);
            return data.sprite;
        }
    }
}
