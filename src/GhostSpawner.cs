/*
 * Keeps one pool per ghost type number, created on first request and matched against each prefab's
 * GhostType.Number, and returns ghosts from it. ReturnAll sends ghosts back from every pool.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using CORE;

public class GhostSpawner : CORE.SingletonGameObject<GhostSpawner>
{
	[SerializeField]
	private List<Ghost> m_Ghosts;

	private Dictionary<int, GhostPool> pools = new Dictionary<int, GhostPool>();

	public Ghost Get(int typeNumber, GhostInfo info)
	{
		// The first prefab whose type number matches is used; if none matches, null is returned
		// and no pool is created.
		var ghost = m_Ghosts.FirstOrDefault(t => t.Type.Number == typeNumber);
		if (ghost == null)
		{
			return null;
		}
		GhostPool pool = null;
		// Stored under typeNumber so later requests for that type reuse this pool.
		if (!pools.TryGetValue(typeNumber, out pool))
		{
			var poolGo = new GameObject("GhostPool" + typeNumber);
			poolGo.transform.parent = transform;
			pool = poolGo.AddComponent<GhostPool>();
			pool.prefab = ghost.gameObject;
			pool.initialPoolCount = 0;
			pools[typeNumber] = pool;
		}
		return pool.Pop(info).Ghost;
	}

	public void ReturnAll()
	{
		foreach (var pair in pools)
		{
			pair.Value.PushAll();
		}
	}
}
