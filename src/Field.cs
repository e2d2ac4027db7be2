/*
 * Builds the level's road and wall tilemaps from an integer grid and answers movement queries on
 * them. Create fills the road tilemap, the wall tilemap and a parallel mask for A* pathfinding.
 * GetDirections reads the road tilemap and GetWay reads the mask, while Clear resets both tilemaps
 * and the mask and returns all arrows. GetWay finds a path only between a Create and the next
 * Clear.
 */
using CORE;
using CORE.Helper;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

public class Field : MonoBehaviour
{
	[SerializeField]
	private Camera m_Camera;

	[SerializeField]
	private CameraController m_CameraController;

	[SerializeField]
	private Tilemap m_Road;

	[SerializeField]
	private Tile m_RoadTile;

	[SerializeField]
	private Tilemap m_Walls;

	[SerializeField]
	private List<TerrainTile> m_WallTiles;

	[SerializeField]
	private Transform m_Navigation;

	/// <summary>
	/// Same size as the map: 0 marks road cells and 1 marks every other cell; null before Create
	/// and after Clear.
	/// </summary>
	private int[,] roadsMask;

	public void Create(int[,] map, int wallTileIndex)
	{
		roadsMask = new int[map.GetLongLength(0), map.GetLongLength(1)];
		var wallTile = m_WallTiles[wallTileIndex];
		for (int x = 0; x < map.GetLongLength(0); x++)
		{
			for (int y = 0; y < map.GetLongLength(1); y++)
			{
				// Positive values are road, 0 is blocked and drawn as wall, and negative values
				// are blocked in the mask but get no wall tile. E.g. 2 gives road, 0 gives wall,
				// -1 gives an empty blocked cell.
				if (map[x, y] > 0)
				{
					m_Road.SetTile(new Vector3Int(x, y, 0), m_RoadTile);
				}
				else
				{
					roadsMask[x,y] = 1;
					if (map[x, y] == 0)
					{
						createWall(x, y, wallTile);
					}
				}
			}
		}
	}

	public void Clear()
	{
		ArrowSpawner.Instance.ReturnAll();
		roadsMask = null;
		m_Road.ClearAllTiles();
		m_Walls.ClearAllTiles();
	}

	/// <summary>
	/// Frames the camera on the wall tilemap's bounds, so it must follow Create.
	/// </summary>
	public void SetCamera(int minSize)
	{
		var wallSize = m_Walls.localBounds.size;
		m_CameraController.CalculateForField(m_Walls.transform.position, wallSize, new Vector2(0f, 0f), new Vector2(0.05f, 0.05f), minSize);
	}

	/// <summary>
	/// Walls are drawn at double resolution: map cell (3,1) fills wall cells (6,2), (7,2), (6,3)
	/// and (7,3).
	/// </summary>
	private void createWall(int x, int y, TerrainTile wallTile)
	{
		var bottomLeft = new Vector3Int(x * 2, y * 2, 0);
		var bottomRight = new Vector3Int(x * 2 + 1, y * 2, 0);
		var topLeft = new Vector3Int(x * 2, y * 2 + 1, 0);
		var topRight = new Vector3Int(x * 2 + 1, y * 2 + 1, 0);
		m_Walls.SetTile(bottomLeft, wallTile);
		m_Walls.SetTile(bottomRight, wallTile);
		m_Walls.SetTile(topLeft, wallTile);
		m_Walls.SetTile(topRight, wallTile);
	}

	public Vector3 GetPosition(Vector3Int location)
	{
		// Returns the road cell's world center with z lowered by one unit.
		return m_Road.GetCellCenterWorld(location) - new Vector3(0f, 0f, 1f);
	}

	public List<Vector3Int> GetDirections(Vector3Int location)
	{
		var directions = new List<Vector3Int>();
		// A location without road yields an empty list; otherwise each orthogonal neighbour that
		// has road is added.
		if (!m_Road.HasTile(location))
		{
			return directions;
		}
		foreach (var direction in Directions.Orthogonal)
		{
			if (m_Road.HasTile(location + direction))
			{
				directions.Add(direction);
			}
		}
		return directions;
	}

	public List<Vector3Int> GetWay(Vector3Int startLocation, Vector3Int targetLocation)
	{
		if (roadsMask != null)
		{
			return AStarPathfinder.Find(roadsMask, startLocation, targetLocation, false);
		}
		return null;
	}
}
