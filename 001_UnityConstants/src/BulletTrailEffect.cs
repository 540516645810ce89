/*
 * Animates a two-point line as a shot trail. Point 0, the head, runs from the start to a point
 * extended 1.5 times the shot distance, then point 1, the tail, follows over the same path. A new
 * Animate cancels the running animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletTrailEffect : TalteBex.CacheBehaviour
{
	private const float OVERLAP = 1.5f;
	
	[SerializeField]
	private LineRenderer line;
	
	private Coroutine co;
	
	private Vector3 current;
	
	private float time;
	
	private float lerp;
	
	public void Animate(Vector3 _from, Vector3 _to, float _speedTo, float _speedTrail)
	{
		line.SetPosition(0, _from);
		line.SetPosition(1, _from);
		
		// Example: from (0,0,0) to (0,0,10) gives (0,0,15); durations scale by 1.5 too, so 0.1 s
		// becomes 0.15 s and the speed stays the same.
		Vector3 to2 = Vector3.LerpUnclamped(_from, _to, OVERLAP);
		
		if(co != null) StopCoroutine(co);
		co = StartCoroutine(Move(_from, to2, _speedTo * OVERLAP, _speedTrail * OVERLAP));
	}
	
	private IEnumerator Move(Vector3 _from, Vector3 _to, float _speedTo, float _speedTrail)
	{
		// draw start
		
		time = 0f;
		lerp = 0f;
		line.SetPosition(0, _from);
		line.SetPosition(1, _from);
		while(lerp < 1f)
		{
			time += Time.deltaTime;
			// _speedTo is a duration in seconds, not a speed.
			lerp = time / _speedTo;
			line.SetPosition(0, Vector3.Lerp(_from, _to, lerp));
			
			yield return null;
		}
		
		line.SetPosition(0, _to);
		
		// One frame passes between the head finishing and the tail starting.
		yield return null;
		
		// draw end
		
		time = 0f;
		lerp = 0f;
		while(lerp < 1f)
		{
			time += Time.deltaTime;
			lerp = time / _speedTrail;
			line.SetPosition(1, Vector3.Lerp(_from, _to, lerp));
			
			yield return null;
		}
		
		line.SetPosition(1, _to);
	}
}
