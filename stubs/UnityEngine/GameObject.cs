// Stand-in for Unity's GameObject (UnityEngine): components, layer, activation and the scene it belongs to.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps a game object's components, its own active flag and its scene, and makes its Transform
    /// or RectTransform before any other component; tag is a plain field, so any string is
    /// accepted, whereas Unity throws for a tag that is not defined.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal Engine.SceneRecord scene;
        readonly Transform transformValue;

        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string _name, params Type[] _components)
        {
            objectName = _name;
            bool rect = Array.IndexOf(_components ?? new Type[0], typeof(RectTransform)) >= 0;
            transformValue = rect ? new RectTransform() : new Transform();
            Attach(transformValue);
            Engine.Register(this);
            foreach (Type t in _components ?? new Type[0])
            {
                if (t != null && t != typeof(RectTransform))
                    AddComponent(t);
            }
        }

        public Transform transform
        {
            get { return transformValue; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (isDestroyed || !activeSelfValue || scene == null)
                    return false;
                Transform parent = transformValue.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool _value)
        {
            if (activeSelfValue == _value)
                return;
            bool wasActive = activeInHierarchy;
            activeSelfValue = _value;
            Engine.ActiveChanged(this, wasActive);
        }

        internal void Attach(Component _component)
        {
            _component.owner = this;
            components.Add(_component);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type _type)
        {
            var component = (Component)Activator.CreateInstance(_type, true);
            Attach(component);
            Engine.ComponentAdded(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        internal Component GetComponent(Type _type)
        {
            foreach (Component c in components)
            {
                if (_type.IsInstanceOfType(c) && !c.isDestroyed)
                    return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>(bool _includeInactive = false)
        {
            var list = new List<T>();
            Collect(transformValue, list, _includeInactive);
            return list.ToArray();
        }

        static void Collect<T>(Transform _transform, List<T> _list, bool _includeInactive)
        {
            GameObject go = _transform.gameObject;
            if (!_includeInactive && !go.activeSelfValue)
                return;
            foreach (Component c in go.components)
            {
                if (c is T t && !c.isDestroyed)
                    _list.Add(t);
            }
            foreach (Transform child in _transform)
                Collect(child, _list, _includeInactive);
        }

        /// <summary>
        /// Inactive objects are searched here too, unlike Unity, which by default skips components
        /// on inactive objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transformValue; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default(T);
        }
    }
}
