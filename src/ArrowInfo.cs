/*
 * Bundles the camera, cell location and allowed directions that Arrow.Init copies in.
 */
using UnityEngine;
using System.Collections.Generic;
using CORE;

public class ArrowInfo
{
	public Camera Camera;
	public Vector3Int Location;
	public List<Vector3Int> Directions;

	public ArrowInfo(Camera camera, Vector3Int location, List<Vector3Int> directions)
	{
		Camera = camera;
		Location = location;
		Directions = directions;
	}
}
