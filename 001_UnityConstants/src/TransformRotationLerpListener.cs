/*
 * Each frame turns the target's forward part way toward this object's forward. With lerpAmount 1
 * at 60 fps it closes about a sixtieth of the gap.
 */
using UnityEngine;
using TalteBex;
using BitStrap;

public class TransformRotationLerpListener : CacheBehaviour
{
		[HelpBox("target transform will follow this object rotation with lerp.",HelpBoxAttribute.MessageType.Info)]
		public Transform target;
		private Vector3 cacheTransform;
		public float lerpAmount = 1f;

		void Update()
		{
				UpdateRotationLerp();
		}

		public void UpdateRotationLerp()
		{
				target.forward = Vector3.Lerp(target.forward, transform.forward, lerpAmount * Time.smoothDeltaTime);
		}
}
