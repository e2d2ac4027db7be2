/*
 * Base for components that have one live instance. Instance is the one that woke last, else one
 * found among the loaded objects, else a new object made for it. A destroyed instance compares
 * equal to null, so after a scene change the next call looks again.
 */
using UnityEngine;

namespace CORE
{
    public class SingletonGameObject<T> : MonoBehaviour where T : MonoBehaviour
    {
        protected static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                }
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return instance;
            }
        }

        public virtual void Awake()
        {
            instance = this as T;
        }
    }
}
