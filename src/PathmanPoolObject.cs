/*
 * Adapts a pooled Pathman: it caches the component and its back-reference, activates and
 * initialises it on wake, and on sleep stops it first, then reparents it under the pool and
 * deactivates it.
 */
using UnityEngine;

public class PathmanPoolObject : CORE.PoolObject<PathmanPool, PathmanPoolObject, PathmanInfo>
{
    public Pathman Pathman;

    protected override void SetReferences()
    {
        Pathman = instance.GetComponent<Pathman>();
        Pathman.PoolObject = this;
    }

    public override void WakeUp(PathmanInfo info)
    {
        instance.SetActive(true);
        Pathman.Init(info);
    }

    public override void Sleep()
    {
        Pathman.Sleep();
        instance.transform.parent = objectPool.transform;
        instance.SetActive(false);
    }
}
