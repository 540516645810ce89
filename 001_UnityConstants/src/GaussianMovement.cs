/*
 * Moves this object around a settable anchor point with random smooth drift and tilts leanPosition
 * by the motion. SetPosition resets the sampling radius to zero, so the first target is the anchor
 * itself. The full radius applies from the next randomly timed pick.
 */
using UnityEngine;
using TalteBex;

public class GaussianMovement : CacheBehaviour {

		public Transform leanPosition;
		public Vector3 position;
		public float radius;
		private Vector3 gaussianPosition;
		public float speed;
		[Range(0f,1f)]public float quake;
		public float smoothTime;
		[Range(0f,45f)]public float leanAmount;

		private Vector3 velocity;
		private Vector3 lean;
		private float delay;
		private float cacheRadius;

		public void SetPosition(Vector3 _position)
		{
				position = _position;
				cacheRadius = 0f;
				Track();
		}

		void Track()
		{
				delay = speed + Random.Range(-quake * speed, quake * speed);
				gaussianPosition = position + Random.insideUnitSphere * cacheRadius;
		}

		void Update()
		{
				delay -= Time.deltaTime;
				if (delay < 0f)
				{
						cacheRadius = radius;
						Track();
				}
				transform.position = Vector3.SmoothDamp(transform.position, gaussianPosition, ref velocity, smoothTime);
				lean = Vector3.ClampMagnitude(new Vector3(velocity.z * leanAmount, 0f, -velocity.x * leanAmount), 45f);
				// Removes the object's own yaw so the tilt is expressed relative to its facing.
				lean = Quaternion.Euler(0f,-transform.rotation.eulerAngles.y,0f) * lean;
				leanPosition.localRotation = Quaternion.Euler(lean);
		}
}
