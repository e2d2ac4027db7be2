// Stand-in for Unity's Tilemaps: a sparse grid of tiles with a cell size, origin at the tilemap's transform position.
using System.Collections.Generic;

namespace UnityEngine.Tilemaps
{
	public abstract class TileBase : ScriptableObject { }

	public class Tile : TileBase
	{
		public Sprite sprite;
	}

	public class TerrainTile : TileBase { }

	public class Tilemap : Behaviour
	{
		public Vector3 cellSize = new Vector3(1, 1, 0);
		Dictionary<Vector3Int, TileBase> tiles = new Dictionary<Vector3Int, TileBase>();

		protected internal override void OnCloned(Object source, System.Func<object, object> map) => tiles = new Dictionary<Vector3Int, TileBase>(tiles);

		public IEnumerable<KeyValuePair<Vector3Int, TileBase>> Tiles => tiles;

		public void SetTile(Vector3Int position, TileBase tile)
		{
			if (tile == null)
				tiles.Remove(position);
			else
				tiles[position] = tile;
		}

		public bool HasTile(Vector3Int position) => tiles.ContainsKey(position);
		public void ClearAllTiles() => tiles.Clear();

		/// <summary>
		/// Only the transform's position is used here. Unity's grid also applies the transform's
		/// rotation and scale and the cell gap.
		/// </summary>
		public Vector3 CellToWorld(Vector3Int c) => transform.position + new Vector3(c.x * cellSize.x, c.y * cellSize.y, c.z * cellSize.z);
		public Vector3 GetCellCenterWorld(Vector3Int c) => CellToWorld(c) + cellSize * 0.5f;

		public Vector3Int WorldToCell(Vector3 p)
		{
			p -= transform.position;
			return new Vector3Int(Mathf.FloorToInt(p.x / cellSize.x), Mathf.FloorToInt(p.y / cellSize.y), 0);
		}

		public Bounds localBounds
		{
			get
			{
				if (tiles.Count == 0)
					return new Bounds(Vector3.zero, Vector3.zero);
				int x0 = int.MaxValue, y0 = int.MaxValue, x1 = int.MinValue, y1 = int.MinValue;
				foreach (var c in tiles.Keys)
				{
					x0 = Mathf.Min(x0, c.x); y0 = Mathf.Min(y0, c.y);
					x1 = Mathf.Max(x1, c.x + 1); y1 = Mathf.Max(y1, c.y + 1);
				}
				var lo = new Vector3(x0 * cellSize.x, y0 * cellSize.y, 0);
				var hi = new Vector3(x1 * cellSize.x, y1 * cellSize.y, 0);
				return new Bounds((lo + hi) * 0.5f, hi - lo);
			}
		}
	}
}
