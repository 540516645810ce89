using System.Collections;
using UnityEngine;

namespace TalteBex
{
    /// <summary>
    /// Base behaviour of the game's scripts. It adds one helper for coroutines that must not run
    /// twice, and leaves Awake and Start to the subclasses.
    /// </summary>
    public class CacheBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Stops the coroutine in _handle if one is running, starts _routine in its place, and
        /// stores the new coroutine in _handle, so a new call replaces the running one.
        /// </summary>
        public Coroutine Coroutine(ref Coroutine _handle, IEnumerator _routine)
        {
            if (_handle != null)
                StopCoroutine(_handle);
            _handle = StartCoroutine(_routine);
            return _handle;
        }
    }
}
