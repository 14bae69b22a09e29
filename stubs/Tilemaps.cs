// Stand-in for the Unity engine's UnityEngine.Tilemaps, which can't be had outside Unity: the members src/Scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine.Tilemaps
{
    public class Tile : Object { }

    public class Tilemap : Component
    {
        readonly Dictionary<Vector3Int, Tile> tiles = new Dictionary<Vector3Int, Tile>();
        public Color color = new Color(1, 1, 1, 1);
        public void SetTile(Vector3Int position, Tile tile) { tiles[position] = tile; }
        public Tile GetTile(Vector3Int position) => tiles.GetValueOrDefault(position);
        //cells of 1, the first at the origin
        public Vector3Int WorldToCell(Vector3 position) => new Vector3Int((int)Math.Floor(position.x), (int)Math.Floor(position.y), 0);
    }

    public class TilemapCollider2D : Collider2D//covers the cells that hold a tile
    {
        internal override bool OverlapPoint(Vector2 point)
        {
            Tilemap map = GetComponent<Tilemap>();
            return map.GetTile(map.WorldToCell(point)) != null;
        }
    }
}
