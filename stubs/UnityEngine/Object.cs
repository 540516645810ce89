// Stand-in for Unity's Object (UnityEngine): identity, destroyed objects comparing equal to null, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Gives every object an instance ID that serves as its hash and makes destroyed objects
    /// compare equal to null. Instantiate copies a hierarchy by reflection over the fields Unity
    /// would serialize and points references inside the copy at their copies.
    /// </summary>
    public class Object
    {
        static int lastInstanceID;

        readonly int instanceID = ++lastInstanceID;
        internal string objectName = string.Empty;
        internal bool isDestroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject.objectName : objectName; }
            set
            {
                if (this is Component c)
                    c.gameObject.objectName = value;
                else
                    objectName = value;
            }
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public override bool Equals(object other)
        {
            return other is Object o && this == o;
        }

        public override int GetHashCode()
        {
            return instanceID;
        }

        static bool IsNull(Object o)
        {
            return (object)o == null || o.isDestroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
                return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        /// <summary>
        /// Destruction happens at the end of the frame, or after _delay seconds of scaled time, as
        /// in the engine.
        /// </summary>
        public static void Destroy(Object _obj, float _delay = 0f)
        {
            if (IsNull(_obj))
                return;
            Engine.QueueDestroy(_obj, _delay);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        static Object FindObjectOfType(Type _type)
        {
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                if (_type.IsInstanceOfType(go))
                    return go;
                foreach (Component c in go.components)
                {
                    if (_type.IsInstanceOfType(c))
                        return c;
                }
            }
            return null;
        }

        public static T Instantiate<T>(T _original) where T : Object
        {
            return (T)Clone(_original, null, null, null);
        }

        public static T Instantiate<T>(T _original, Vector3 _position, Quaternion _rotation) where T : Object
        {
            return (T)Clone(_original, null, _position, _rotation);
        }

        public static T Instantiate<T>(T _original, Vector3 _position, Quaternion _rotation, Transform _parent) where T : Object
        {
            return (T)Clone(_original, _parent, _position, _rotation);
        }

        public static T Instantiate<T>(T _original, Transform _parent) where T : Object
        {
            return (T)Clone(_original, _parent, null, null);
        }

        /// <summary>
        /// Copies the whole hierarchy of the original with the fields the engine would serialize;
        /// references to objects inside the copied hierarchy are pointed at their copies. Awake and
        /// OnEnable run once the whole copy is made.
        /// </summary>
        static Object Clone(Object _original, Transform _parent, Vector3? _position, Quaternion? _rotation)
        {
            if (IsNull(_original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            if (_original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                CopyFields(so, copy, new Dictionary<Object, Object>());
                copy.name = so.name + "(Clone)";
                return copy;
            }
            GameObject source = _original is Component comp ? comp.gameObject : (GameObject)_original;
            var map = new Dictionary<Object, Object>();
            GameObject root;
            using (Engine.SuspendMessages())
            {
                root = CloneHierarchy(source, map);
                foreach (var pair in map)
                {
                    if (pair.Key is Component from)
                        CopyFields(from, pair.Value, map);
                }
                root.name = source.name + "(Clone)";
                root.scene = Engine.ActiveScene;
                if (_parent != null)
                    root.transform.SetParent(_parent, false);
                if (_position.HasValue)
                    root.transform.position = _position.Value;
                if (_rotation.HasValue)
                    root.transform.rotation = _rotation.Value;
            }
            Engine.Activate(root);
            return _original is Component ? map[_original] : root;
        }

        static GameObject CloneHierarchy(GameObject _source, Dictionary<Object, Object> _map)
        {
            var go = new GameObject(_source.name, _source.transform is RectTransform ? typeof(RectTransform) : null);
            go.layer = _source.layer;
            go.tag = _source.tag;
            go.activeSelfValue = _source.activeSelfValue;
            _map[_source] = go;
            _map[_source.transform] = go.transform;
            go.transform.localPosition = _source.transform.localPosition;
            go.transform.localRotation = _source.transform.localRotation;
            go.transform.localScale = _source.transform.localScale;
            foreach (Component c in _source.components)
            {
                if (c is Transform)
                    continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b)
                    ((Behaviour)copy).enabledValue = b.enabledValue;
                go.Attach(copy);
                Engine.ComponentAdded(copy);
                _map[c] = copy;
            }
            foreach (Transform child in _source.transform)
                CloneHierarchy(child.gameObject, _map).transform.SetParent(go.transform, false);
            return go;
        }

        internal static void CopyFields(object _from, object _to, Dictionary<Object, Object> _map)
        {
            for (Type t = _from.GetType(); t != null && !Engine.IsEngineBase(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f))
                        continue;
                    f.SetValue(_to, CopyValue(f.GetValue(_from), _map));
                }
            }
        }

        static bool IsSerialized(FieldInfo _field)
        {
            if (_field.IsInitOnly || _field.IsDefined(typeof(NonSerializedAttribute)) || !IsSerializedType(_field.FieldType))
                return false;
            return _field.IsPublic || _field.IsDefined(typeof(SerializeField), true) || _field.DeclaringType.Assembly == typeof(Object).Assembly;
        }

        static bool IsSerializedType(Type _type)
        {
            if (_type.IsPrimitive || _type.IsEnum || _type == typeof(string) || typeof(Object).IsAssignableFrom(_type) || typeof(UnityEventBase).IsAssignableFrom(_type))
                return true;
            // Nested collections pass this check, since an array element or list item may itself
            // be an array or list, so jagged arrays and lists of lists are copied, whereas Unity
            // does not serialize such nested types and would leave them out.
            if (_type.IsArray)
                return _type.GetArrayRank() == 1 && IsSerializedType(_type.GetElementType());
            if (_type.IsGenericType && _type.GetGenericTypeDefinition() == typeof(List<>))
                return IsSerializedType(_type.GetGenericArguments()[0]);
            return _type.IsDefined(typeof(SerializableAttribute), false) && _type.Assembly != typeof(object).Assembly;
        }

        static object CopyValue(object _value, Dictionary<Object, Object> _map)
        {
            // Null stays null here even for a field of a [Serializable] class, whereas Unity's
            // serializer keeps no null for such classes and gives the copy a fresh instance.
            if (_value == null)
                return null;
            if (_value is Object o)
                return o != null && _map.TryGetValue(o, out Object mapped) ? mapped : _value;
            Type type = _value.GetType();
            if (type.IsPrimitive || type.IsEnum || _value is string)
                return _value;
            if (_value is UnityEventBase e)
                return e.CopyWith(target => target is Object to && to != null && _map.TryGetValue(to, out Object mapped) ? mapped : target);
            if (_value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), _map), i);
                return copy;
            }
            if (_value is IList list)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                    copy.Add(CopyValue(item, _map));
                return copy;
            }
            object fields = type.IsValueType ? _value : Activator.CreateInstance(type, true);
            CopyFields(_value, fields, _map);
            return fields;
        }
    }
}
