/*
 * Adds euler degrees per second to the local Euler angles each frame.
 */
using UnityEngine;
using TalteBex;

public class RotateEuler : CacheBehaviour {

		public Vector3 euler;

		void Update()
		{
				transform.localEulerAngles += euler * Time.deltaTime;
		}
}
