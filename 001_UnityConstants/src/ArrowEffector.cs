/*
 * Starts disabled; once enabled, it spawns an arrow from the shared ArrowEffectManager that tracks
 * path about every two seconds. The timer starts at zero, so the first spawn comes on the second
 * enabled frame.
 */
using UnityEngine;

public class ArrowEffector : TalteBex.CacheBehaviour
{
	private const float SECOND = 2f;
	
	public WaypointPath path;
	
	private float time;
	
	private void Awake()
	{
		enabled = false;
	}
	
	public void Enable()
	{
		enabled = true;
		time = 0f;
	}
	
	public void Disable()
	{
		enabled = false;
		time = 0f;
	}
	
	private void Update()
	{
		if(time < 0f) {
			time = SECOND;
			Spawn();
		}
		
		time -= Time.deltaTime;
	}
	
	public void Spawn()
	{
		TalteBex.Singleton<ArrowEffectManager>.Instance.GetArrow().StartTrack(path);
	}
}
