/*
 * Shows a fixed line from the start to a point 1.5 times as far, then hides itself after
 * _dissolveSec seconds of scaled time. With zero seconds, it hides on the next Update.
 */
using UnityEngine;

public class EnemyRayTrailEffect : TalteBex.CacheBehaviour
{
	private const float OVERLAP = 1.5f;
	
	public LineRenderer line;
	
	private Coroutine co;
	
	private Vector3 current;
	
	private float time;
	
	public void Show(Vector3 _from, Vector3 _to, float _dissolveSec)
	{
		enabled = true;
		
		Vector3 to2 = Vector3.LerpUnclamped(_from, _to, OVERLAP);
		
		line.SetPosition(0, _from);
		line.SetPosition(1, to2);
		
		time = _dissolveSec;
		gameObject.SetActive(true);
	}
	
	private void Update()
	{
		if(time > 0f) {
			time -= Time.deltaTime;
		}
		else {
			enabled = false;
			gameObject.SetActive(false);
		}
	}
}
