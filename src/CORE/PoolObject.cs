/*
 * One pooled copy: the object made from the pool's prefab and the pool it belongs to. Subclasses
 * find their components in SetReferences (once), start in WakeUp and stop in Sleep. Returning a
 * copy that already sleeps does nothing.
 */
using UnityEngine;

namespace CORE
{
    public abstract class PoolObject<TPool, TObject, TInfo>
        where TPool : ObjectPool<TPool, TObject, TInfo>
        where TObject : PoolObject<TPool, TObject, TInfo>, new()
    {
        protected GameObject instance;
        protected TPool objectPool;

        public bool InUse { get; internal set; }

        internal void Init(TPool pool, GameObject go)
        {
            objectPool = pool;
            instance = go;
            InUse = true;
            SetReferences();
        }

        public void ReturnToPool()
        {
            if (!InUse)
            {
                return;
            }
            InUse = false;
            Sleep();
        }

        protected abstract void SetReferences();

        public abstract void WakeUp(TInfo info);

        public abstract void Sleep();
    }
}
