/*
 * Keeps copies of one prefab for reuse. Pop wakes a sleeping copy or, when none is left, makes a
 * new one under the pool; PushAll puts every copy in use back to sleep. initialPoolCount copies
 * are made asleep when the pool starts.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CORE
{
    public class ObjectPool<TPool, TObject, TInfo> : MonoBehaviour
        where TPool : ObjectPool<TPool, TObject, TInfo>
        where TObject : PoolObject<TPool, TObject, TInfo>, new()
    {
        public GameObject prefab;
        public int initialPoolCount;

        private readonly List<TObject> pool = new List<TObject>();

        private void Start()
        {
            for (int i = pool.Count; i < initialPoolCount; i++)
            {
                create().ReturnToPool();
            }
        }

        public TObject Pop(TInfo info)
        {
            var poolObject = pool.Find(t => !t.InUse) ?? create();
            poolObject.InUse = true;
            poolObject.WakeUp(info);
            return poolObject;
        }

        public void PushAll()
        {
            foreach (var poolObject in pool.ToArray())
            {
                poolObject.ReturnToPool();
            }
        }

        private TObject create()
        {
            var poolObject = new TObject();
            poolObject.Init((TPool)this, Instantiate(prefab, transform));
            pool.Add(poolObject);
            return poolObject;
        }
    }
}
