/*
 * Plays a particle system for a set number of seconds. Active shows the object and starts the
 * countdown. Once the countdown runs out, Update calls Deactive, which clears, stops and hides it.
 */
using UnityEngine;
using TalteBex;

public class ParticleEventElement : CacheBehaviour
{
		public ParticleSystem particle;

		private float sec;

		public void Active(float _sec)
		{
				enabled = true;
				gameObject.SetActive(true);
				sec = _sec;
				particle.Play();
		}

		public void Deactive()
		{
				particle.Clear();
				particle.Stop();
				enabled = false;
				gameObject.SetActive(false);
				sec = 0f;
		}

		void Update()
		{
				sec -= Time.deltaTime;
				if (sec < 0f)
				{
						Deactive();
						return;
				}
		}
}
