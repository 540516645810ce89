using UnityEngine;

namespace TalteBex
{
    /// <summary>
    /// Interface that can be used to detect when a pooled object is fetched or released
    /// </summary>
    public interface IPoolable
    {
        /// <summary>
        /// Called after a pooled object has been fetched from the pool
        /// </summary>
        void OnPoolActive();

        /// <summary>
        /// Called after a pooled object has been released to the pool
        /// </summary>
        void OnPoolDeactive();

        /// <summary>
        /// Gets the poolable instance of this object
        /// </summary>
        /// <returns>The poolable instance</returns>
        IPoolable GetIPoolable();
    }
}
