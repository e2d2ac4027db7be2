/*
 * Adapts a pooled Point: it caches the component and its back-reference, activates and initialises
 * it on wake, and on sleep reparents it under the pool and deactivates it.
 */
using UnityEngine;

public class PointPoolObject : CORE.PoolObject<PointPool, PointPoolObject, PointInfo>
{
    public Point Point;

    protected override void SetReferences()
    {
        Point = instance.GetComponent<Point>();
        Point.PoolObject = this;
    }

    public override void WakeUp(PointInfo info)
    {
        instance.SetActive(true);
        Point.Init(info);
    }

    public override void Sleep()
    {
        Point.Sleep();
        instance.transform.parent = objectPool.transform;
        instance.SetActive(false);
    }
}
