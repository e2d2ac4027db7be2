/*
 * A singleton that survives scene loads. The first instance to wake is kept; any later copy
 * destroys its own object. It shares its Instance with SingletonGameObject<T>, so both reach the
 * same live object.
 */
namespace CORE
{
    public class MultiSceneSingletonGameObject<T> : SingletonGameObject<T> where T : UnityEngine.MonoBehaviour
    {
        public override void Awake()
        {
            if (instance != null && instance != this)
            {
                Destroy(gameObject);
                return;
            }
            instance = this as T;
            DontDestroyOnLoad(gameObject);
        }
    }
}
