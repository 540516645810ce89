// Stand-in for Unity's Transform and RectTransform (UnityEngine): the hierarchy with local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parentValue;
        Vector3 localPositionValue;
        Quaternion localRotationValue = Quaternion.identity;
        Vector3 localScaleValue = Vector3.one;

        public Transform parent
        {
            get { return parentValue; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get { return parentValue == null ? this : parentValue.root; }
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(children).GetEnumerator();
        }

        public void SetParent(Transform _parent, bool _worldPositionStays = true)
        {
            Vector3 position = this.position;
            Quaternion rotation = this.rotation;
            Vector3 scale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            if (parentValue != null)
                parentValue.children.Remove(this);
            parentValue = _parent;
            if (_parent != null)
            {
                _parent.children.Add(this);
                SetScene(_parent.gameObject.scene);
            }
            if (_worldPositionStays)
            {
                this.position = position;
                this.rotation = rotation;
                Vector3 parentScale = _parent == null ? Vector3.one : _parent.lossyScale;
                localScaleValue = new Vector3(scale.x / parentScale.x, scale.y / parentScale.y, scale.z / parentScale.z);
            }
            Engine.ActiveChanged(gameObject, wasActive);
        }

        void SetScene(Engine.SceneRecord _scene)
        {
            gameObject.scene = _scene;
            foreach (Transform child in children)
                child.SetScene(_scene);
        }

        internal void DetachFromParent()
        {
            if (parentValue != null)
                parentValue.children.Remove(this);
            parentValue = null;
        }

        public Vector3 localPosition
        {
            get { return localPositionValue; }
            set { localPositionValue = value; }
        }

        public Quaternion localRotation
        {
            get { return localRotationValue; }
            set { localRotationValue = value; }
        }

        public Vector3 localScale
        {
            get { return localScaleValue; }
            set { localScaleValue = value; }
        }

        /// <summary>
        /// This is internal in this stub, while Unity exposes lossyScale publicly as a read-only
        /// property.
        /// </summary>
        internal Vector3 lossyScale
        {
            get { return parentValue == null ? localScaleValue : Vector3.Scale(parentValue.lossyScale, localScaleValue); }
        }

        public Vector3 position
        {
            get { return parentValue == null ? localPositionValue : parentValue.TransformPoint(localPositionValue); }
            set { localPositionValue = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentValue == null ? localRotationValue : parentValue.rotation * localRotationValue; }
            set { localRotationValue = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotationValue.eulerAngles; }
            set { localRotationValue = Quaternion.Euler(value); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        internal Vector3 TransformPoint(Vector3 _position)
        {
            return position + rotation * Vector3.Scale(lossyScale, _position);
        }

        internal Vector3 InverseTransformPoint(Vector3 _position)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (_position - position);
            Vector3 scale = lossyScale;
            return new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
        }

        internal Vector3 TransformDirection(Vector3 _direction)
        {
            return rotation * _direction;
        }

        public void LookAt(Transform _target)
        {
            LookAt(_target.position);
        }

        public void LookAt(Transform _target, Vector3 _worldUp)
        {
            LookAt(_target.position, _worldUp);
        }

        public void LookAt(Vector3 _worldPosition)
        {
            LookAt(_worldPosition, Vector3.up);
        }

        public void LookAt(Vector3 _worldPosition, Vector3 _worldUp)
        {
            Vector3 direction = _worldPosition - position;
            if (direction != Vector3.zero)
                rotation = Quaternion.LookRotation(direction, _worldUp);
        }

        public void Rotate(float _x, float _y, float _z)
        {
            localRotation = localRotationValue * Quaternion.Euler(_x, _y, _z);
        }

        public void Rotate(Vector3 _axis, float _angle)
        {
            localRotation = localRotationValue * Quaternion.AngleAxis(_angle, _axis);
        }
    }

    public sealed class RectTransform : Transform
    {
        /// <summary>
        /// These are plain fields here: setting them moves or resizes nothing, unlike Unity, where
        /// they drive the rect's layout and position.
        /// </summary>
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }
}
