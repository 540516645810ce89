/*
 * Keeps a shadow transform on the surface below this object by raycasting down, casting again only
 * after the object moves. On a miss the shadow stays where it last was.
 */
using UnityEngine;
using TalteBex;

public class LegacyShadow : CacheBehaviour
{
		[SerializeField]
		private Transform shadow;
		[SerializeField]
		private LayerMask mask;
		[SerializeField]
		private float distance = 1.65f;
		[SerializeField]
		private float size = 1f;
		[SerializeField]
		private Vector3 offset = new Vector3(0f, 0.01f, 0f);
		private Ray ray;
		private RaycastHit hit;
		private Vector3 cachePos;

		public void UpdateShadow()
		{
				ray = new Ray(transform.position, Vector3.down);
				if (Physics.Raycast(ray, out hit, distance, mask))
				{
						shadow.position = hit.point + offset;
						// Scale grows with height: a hit 0.5 below with size 1 gives scale 0.5.
						shadow.localScale = Vector3.one * hit.distance * size;
						shadow.forward = hit.normal;
				}
		}

		void Update()
		{
				if (transform.position != cachePos)
				{
						UpdateShadow();
						cachePos = transform.position;
				}
		}
}
