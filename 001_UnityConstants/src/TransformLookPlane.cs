/*
 * Turns this object each frame to face the target horizontally, dropping the pitch so it stays
 * upright.
 */
using UnityEngine;
using TalteBex;

public class TransformLookPlane : CacheBehaviour
{
		public Transform target;

		private Quaternion lookRotation;
		private Vector3 lookPosition;
		private Vector3 euler;

		void Update()
		{
				lookPosition = target.position - transform.position;
				// When the positions coincide there is no direction, so identity is used instead.
				if (lookPosition != Vector3.zero)
						lookRotation = Quaternion.LookRotation(lookPosition);
				else
						lookRotation = Quaternion.identity;
				euler = lookRotation.eulerAngles;
				euler.x = 0f;
				lookRotation = Quaternion.Euler(euler);
				transform.rotation = lookRotation;
		}
}
