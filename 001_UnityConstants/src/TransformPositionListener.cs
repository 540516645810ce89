/*
 * Each frame moves the target to this object's world position plus a fixed world-space offset.
 */
using UnityEngine;
using TalteBex;
using BitStrap;

public class TransformPositionListener : CacheBehaviour
{
		[HelpBox("target transform will follow this object position.",HelpBoxAttribute.MessageType.Info)]
		public Transform target;
		public Vector3 offset;

		void Update()
		{
				UpdatePosition();
		}

		public void UpdatePosition()
		{
				target.position = transform.position + offset;
		}
}
