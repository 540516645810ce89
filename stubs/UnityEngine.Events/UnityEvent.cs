// Stand-in for Unity's UnityEvent (UnityEngine.Events): the listeners the inspector would wire, called in order by Invoke and copied with their targets by Instantiate.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// Invoke walks a copy of the list, so a listener added mid-call first runs next time; CopyWith
    /// rebuilds only delegates whose target changes.
    /// </summary>
    public delegate void UnityAction();

    [Serializable]
    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase CopyWith(Func<object, object> _retarget);
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction _call)
        {
            listeners.Add(_call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                call();
        }

        internal override UnityEventBase CopyWith(Func<object, object> _retarget)
        {
            var copy = new UnityEvent();
            foreach (UnityAction call in listeners)
            {
                object target = _retarget(call.Target);
                copy.listeners.Add(target == call.Target ? call : (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, call.Method));
            }
            return copy;
        }
    }
}
