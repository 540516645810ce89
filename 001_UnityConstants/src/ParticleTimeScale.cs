/*
 * Advances the particles manually by real elapsed time each frame, so they run at normal speed
 * whatever Time.timeScale is.
 */
using UnityEngine;

public class ParticleTimeScale : TalteBex.CacheBehaviour
{
	public ParticleSystem particle;
	
	private float lastTime;
	
	private void Start()
	{
		lastTime = Time.realtimeSinceStartup;
	}
	
	private void Update()
	{
		var t = Time.realtimeSinceStartup - lastTime;
		particle.Simulate(t, true, false);
		lastTime = Time.realtimeSinceStartup;
	}
}
