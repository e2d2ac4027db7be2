/*
 * Holds a point's spawn data, plus a singleton that hands out pooled points built from the m_Dock
 * prefab.
 */
using CORE;
using UnityEngine;

public class PointInfo
{
    public bool IsBig;

    public Vector3Int Location;

    public PointInfo(bool isBig, Vector3Int location)
    {
        IsBig = isBig;
        Location = location;
    }
}

public class PointSpawner : SingletonGameObject<PointSpawner>
{
    [SerializeField]
    private Point m_Dock;

    private PointPool pool;

    public Point Get(PointInfo info)
    {
        // With no prefab assigned, nothing is pooled and null is returned.
        if (m_Dock == null)
        {
            return null;
        }

        // The first request lazily creates the pool as a child object with no preloaded instances;
        // ReturnAll does nothing before then.
        if (pool == null)
        {
            var go = new GameObject("PointPool");
            go.transform.parent = transform;
            pool = go.AddComponent<PointPool>();
            pool.prefab = m_Dock.gameObject;
            pool.initialPoolCount = 0;
        }

        return pool.Pop(info).Point;
    }

    public void ReturnAll()
    {
        if (pool != null)
        {
            pool.PushAll();
        }
    }
}
