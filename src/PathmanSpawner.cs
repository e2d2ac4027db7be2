/*
 * Holds the spawn data for a walker, plus a singleton that hands out pooled walkers built from its
 * prefab.
 */
using CORE;
using UnityEngine;

public class PathmanInfo
{
    public Vector3Int Location;

    public float Speed;

    public PathmanInfo(Vector3Int location, float speed)
    {
        Location = location;
        Speed = speed;
    }
}

public class PathmanSpawner : SingletonGameObject<PathmanSpawner>
{
    [SerializeField]
    private Pathman m_Pathman;

    private PathmanPool pool;

    public Pathman Get(PathmanInfo info)
    {
        // Without an assigned prefab, no pool is made and null is returned.
        if (m_Pathman == null)
        {
            return null;
        }

        // The pool is created lazily as a child on the first request, with no preloaded instances;
        // ReturnAll does nothing before then.
        if (pool == null)
        {
            var go = new GameObject("PathmanPool");
            go.transform.parent = transform;
            pool = go.AddComponent<PathmanPool>();
            pool.prefab = m_Pathman.gameObject;
            pool.initialPoolCount = 0;
        }

        return pool.Pop(info).Pathman;
    }

    public void ReturnAll()
    {
        if (pool != null)
        {
            pool.PushAll();
        }
    }
}
