/*
 * Each frame copies this object's world position onto the target and points the target along this
 * object's forward direction.
 */
using UnityEngine;
using TalteBex;
using BitStrap;

public class TransformListener : CacheBehaviour
{
		[HelpBox("target transform will follow this object position and rotation.",HelpBoxAttribute.MessageType.Info)]
		public Transform target;

		void Update()
		{
				UpdatePosition();
				UpdateRotation();
		}

		public void UpdatePosition()
		{
				target.position = transform.position;
		}

		public void UpdateRotation()
		{
				target.forward = transform.forward;
		}
}
