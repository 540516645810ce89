/*
 * Points the object from _from toward _to and moves it 50 units along that direction over _speedTo
 * seconds, emitting particles on the way. Emission stops one frame after it arrives. A new Animate
 * replaces the running move through co.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParticleTrailMovement : TalteBex.CacheBehaviour
{
	[SerializeField]
	private ParticleSystem particle;
	
	private float lerp;
	
	private Coroutine co;
	
	public void Animate(Vector3 _from, Vector3 _to, float _speedTo)
	{
		particle.Stop();
		transform.position = _from;
		transform.rotation = Quaternion.LookRotation(_to - _from);
		// The end point is a fixed 50 units ahead, whatever the distance to _to.
		Vector3 to = transform.position + (transform.forward * 50f );
		
		co = Coroutine(ref co, Move(_from, to, _speedTo));
	}
	
	private IEnumerator Move(Vector3 _from, Vector3 _to, float _speedTo)
	{
		particle.Play();
		transform.position = _from;
		lerp = 0f;
		
		// One frame passes after Play before the object starts moving.
		yield return null;
		while(lerp < 1f)
		{
			// Example: with _speedTo 0.5 at 60 fps, lerp rises by about 0.033 per frame, reaching
			// 1 after about 30 frames.
			lerp += Time.deltaTime / _speedTo;
			transform.position = Vector3.Lerp(_from, _to, lerp);
			yield return null;
		}
		transform.position = _to;
		
		yield return null;
		particle.Stop();
	}
}
