/*
 * Hands out arrows from a single pool created on the first Get, parented to this spawner and built
 * from the m_Arrow prefab. Get returns null when no prefab is set, and ReturnAll pushes every
 * arrow back.
 */
using CORE;

using UnityEngine;

public class ArrowSpawner : CORE.SingletonGameObject<ArrowSpawner>
{
	[SerializeField]
	private Arrow m_Arrow;

	private ArrowPool pool;

	public Arrow Get(ArrowInfo arrowInfo)
	{
		if (m_Arrow == null)
		{
			return null;
		}
		if (pool == null)
		{
			var poolGo = new GameObject("ArrowPool");
			poolGo.transform.parent = transform;
			pool = poolGo.AddComponent<ArrowPool>();
			pool.prefab = m_Arrow.gameObject;
			pool.initialPoolCount = 0;
		}
		return pool.Pop(arrowInfo).Arrow;
	}

	public void ReturnAll()
	{
		if (pool != null)
		{
			pool.PushAll();
		}
	}
}
