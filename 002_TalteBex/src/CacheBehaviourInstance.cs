using UnityEngine;

namespace TalteBex
{
    /// <summary>
    /// A CacheBehaviour reachable through a static Instance. Subclasses need not register: the
    /// getter keeps the object it found while it lives, else takes the one registered in
    /// Singleton, else the scene's active object of that type.
    /// </summary>
    public class CacheBehaviourInstance<T> : CacheBehaviour where T : CacheBehaviour
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                    instance = Singleton<T>.Instance;
                if (instance == null)
                    instance = Object.FindObjectOfType<T>();
                return instance;
            }
        }
    }
}
