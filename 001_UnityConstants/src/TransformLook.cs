/*
 * Turns this object every frame to face the target's position.
 */
using UnityEngine;
using TalteBex;

public class TransformLook : CacheBehaviour
{
		public Transform target;
		void Update()
		{
				transform.LookAt(target);
		}
}
