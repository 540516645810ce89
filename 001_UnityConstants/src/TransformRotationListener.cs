/*
 * Each frame points the target along this object's forward direction, copying its facing but not
 * its position.
 */
using UnityEngine;
using TalteBex;
using BitStrap;

public class TransformRotationListener : CacheBehaviour
{
		[HelpBox("target transform will follow this object rotation.",HelpBoxAttribute.MessageType.Info)]
		public Transform target;

		void Update()
		{
				UpdateRotation();
		}

		public void UpdateRotation()
		{
				target.forward = transform.forward;
		}
}
