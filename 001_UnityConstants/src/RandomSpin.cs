/*
 * Tumbles the object by a random rotation chosen on Start and OnEnable, along with a random start
 * orientation. Each frame applies a fraction of that rotation equal to speed times frame time.
 */
using UnityEngine;
using TalteBex;

public class RandomSpin : CacheBehaviour {

		public float speed;
		
		private Quaternion random;
		private Quaternion identity = new Quaternion(0f,0f,0f,1f);

		void Start()
		{
				Refresh();
		}

		void OnEnable()
		{
				Refresh();
		}

		public void Refresh()
		{
				random = Random.rotation;
				transform.localRotation = Random.rotation;
		}

		void Update()
		{
				transform.localRotation *= Quaternion.Slerp(identity, random, speed * Time.deltaTime);
		}
}
