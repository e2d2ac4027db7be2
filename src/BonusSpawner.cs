/*
 * Keeps one pool per bonus type number, created on first request, and returns bonuses from it;
 * ReturnAll sends bonuses back across all pools.
 */
using CORE;

using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using System;

public class BonusSpawner : CORE.SingletonGameObject<BonusSpawner>
{
	[SerializeField]
	private List<Bonus> m_Bonuses;

	private Dictionary<int, BonusPool> pools = new Dictionary<int, BonusPool>();

	public Bonus Get(int typeNumber, int lifetime)
	{
		// The first prefab with a matching Type is used; an unknown type number returns null and
		// creates no pool.
		var bonus = m_Bonuses.FirstOrDefault(t => t.Type == typeNumber);
		if (bonus == null)
		{
			return null;
		}
		BonusPool pool = null;
		// The new pool is stored under typeNumber, so later calls for that type reuse it.
		if (!pools.TryGetValue(typeNumber, out pool))
		{
			var poolGo = new GameObject("BonusPool" + typeNumber);
			poolGo.transform.parent = transform;
			pool = poolGo.AddComponent<BonusPool>();
			pool.prefab = bonus.gameObject;
			pool.initialPoolCount = 0;
			pools[typeNumber] = pool;
		}
		return pool.Pop(lifetime).Bonus;
	}

	public void ReturnAll()
	{
		foreach (var pair in pools)
		{
			pair.Value.PushAll();
		}
	}
}
