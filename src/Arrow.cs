/*
 * A pooled, tappable arrow on a road cell that cycles through the exits it was given. Init stores
 * the camera, location and direction list, faces the first direction and subscribes to the tap and
 * block events, which Sleep removes again. A tap inside the collider advances to the next
 * direction and then reports the arrow through ActionController.ArrowTap.
 */
using CORE;
using Lean.Touch;
using System.Collections.Generic;
using UnityEngine;

public class Arrow : MonoBehaviour
{
	public ArrowPoolObject PoolObject;

	[SerializeField]
	private CircleCollider2D m_Collider;

	private Camera camera;

	/// <summary>
	/// Index into directions of the current facing; Direction reads the list at this index.
	/// </summary>
	private int directionIndex;

	private List<Vector3Int> directions;

	public Vector3Int Direction => directions[directionIndex];

	public Vector3Int Location
	{
		get;
		private set;
	}

	/// <summary>
	/// Needs a non-empty Directions list, because rotate(0) indexes it; the handlers added here are
	/// removed in Sleep.
	/// </summary>
	public void Init(ArrowInfo info)
	{
		camera = info.Camera;
		directions = info.Directions;
		Location = info.Location;
		rotate(0);
		m_Collider.enabled = true;
		LeanTouch.OnFingerTap += onFingerTap;
		ActionController.BlockArrows += onBlockArrows;
	}

	internal void Sleep()
	{
		LeanTouch.OnFingerTap -= onFingerTap;
		ActionController.BlockArrows -= onBlockArrows;
	}

	private void onFingerTap(LeanFinger finger)
	{
		if (isFingerInsideCollider(finger))
		{
			// Wraps around: with three directions, index 2 goes back to 0. The arrow turns before
			// ArrowTap runs, so listeners already see the new Direction.
			rotate((directionIndex + 1 < directions.Count) ? (directionIndex + 1) : 0);
			ActionController.ArrowTap(this);
		}
	}

	private void onBlockArrows(bool block)
	{
		m_Collider.enabled = !block;
	}

	private bool isFingerInsideCollider(LeanFinger finger)
	{
		// Taps that began over UI never turn an arrow.
		if (finger.StartedOverGui)
		{
			return false;
		}
		Vector3 position = camera.ScreenToWorldPoint(finger.ScreenPosition);
		// Copies the arrow's own z so the bounds test depends only on x and y.
		position.z = transform.position.z;
		return m_Collider.bounds.Contains(position);
	}

	/// <summary>
	/// Sets the Z rotation from the direction: right 0°, up 90°, left 180°, down 270°; any other
	/// vector leaves the rotation unchanged.
	/// </summary>
	private void rotate(int directionIndex)
	{
		this.directionIndex = directionIndex;
		if (directions[directionIndex] == Vector3Int.right)
		{
			transform.rotation = Quaternion.Euler(0f, 0f, 0f);
		}
		if (directions[directionIndex] == Vector3Int.up)
		{
			transform.rotation = Quaternion.Euler(0f, 0f, 90f);
		}
		if (directions[directionIndex] == Vector3Int.left)
		{
			transform.rotation = Quaternion.Euler(0f, 0f, 180f);
		}
		if (directions[directionIndex] == Vector3Int.down)
		{
			transform.rotation = Quaternion.Euler(0f, 0f, 270f);
		}
	}
}
