/*
 * Makes this object drift around a target. At random intervals it picks a point within radius of
 * the target, eases toward it with SmoothDamp, and tilts by its velocity on top of the target's
 * rotation.
 */
using UnityEngine;
using TalteBex;

public class Gaussian : CacheBehaviour
{
		public Transform target;
		public float speed = 1f;
		[Range(0f, 1f)]public float quake = 0.8f;
		public float radius = 2f;
		public float smoothTime = 2f;
		public float rotate = 10f;

		private Vector3 gaussianPosition;
		private Vector3 velocity = Vector3.zero;
		private Vector3 lean;
		private float delay;

		public void Track()
		{
				// With the defaults speed 1 and quake 0.8 the wait falls between 0.2 and 1.8
				// seconds.
				delay = speed + Random.Range(-quake * speed, quake * speed);
				gaussianPosition = target.position + Random.insideUnitSphere * radius;
		}

		public void Track(float _delay)
		{
				delay = _delay;
				gaussianPosition = target.position + Random.insideUnitSphere * radius;
		}

		void Update()
		{
				delay -= Time.deltaTime;
				if (delay < 0f)
						Track();

				transform.position = Vector3.SmoothDamp(transform.position, gaussianPosition, ref velocity, smoothTime);
				// Tilt grows with horizontal velocity and is capped at 45 degrees.
				lean = Vector3.ClampMagnitude(new Vector3(velocity.z, 0f, -velocity.x) * rotate, 45f);
				transform.rotation = Quaternion.Euler(lean) * target.rotation;
		}
}
