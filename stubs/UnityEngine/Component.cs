// Stand-in for Unity's Component, Behaviour and MonoBehaviour (UnityEngine): messages, enabled state and coroutines.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public Component GetComponent(Type _type)
        {
            return owner.GetComponent(_type);
        }

        public T GetComponentInChildren<T>(bool _includeInactive = false)
        {
            return owner.GetComponentInChildren<T>(_includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool _includeInactive = false)
        {
            return owner.GetComponentsInChildren<T>(_includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return owner.GetComponentInParent<T>();
        }

        public bool CompareTag(string _tag)
        {
            return owner.CompareTag(_tag);
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value)
                    return;
                enabledValue = value;
                Engine.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledValue && owner != null && owner.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool onEnableCalled;

        public Coroutine StartCoroutine(IEnumerator _routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutine.Start(this, _routine);
        }

        public void StopCoroutine(Coroutine _routine)
        {
            if (_routine != null)
                _routine.Stop();
        }

        public void StopCoroutine(IEnumerator _routine)
        {
            Coroutine.StopRoutine(this, _routine);
        }

        public void StopAllCoroutines()
        {
            Coroutine.StopAll(this);
        }
    }
}
