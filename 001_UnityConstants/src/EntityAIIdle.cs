/*
 * Waits a random time between sec - swing and sec + swing, clamped at zero, counted down with
 * scaled frame time. Both setters rebuild the range, so order does not matter. Example: sec 1 and
 * swing 2 give 0 to 3 s. With zero, the coroutine ends without yielding.
 */
using UnityEngine;
using System.Collections;

public class EntityAIIdle : EntityAI
{
	private float swing;
	private float sec;
	private float min;
	private float max;
	
	public EntityAIIdle(EntityEnemy _entity) : base(_entity)
	{
		this.entity = _entity;
		Second = 0f;
		Swing = 0f;
	}
	
	public EntityAIIdle(EntityEnemy _entity, float _sec) : base(_entity)
	{
		this.entity = _entity;
		Second = _sec;
		Swing = 0f;
	}
	
	public EntityAIIdle(EntityEnemy _entity, float _sec, float _swing) : base(_entity)
	{
		this.entity = _entity;
		Second = _sec;
		Swing = _swing;
	}
	
	public float Swing
	{
		get { return (swing); }
		set
		{
			swing = value;
			
			min = sec - swing;
			max = sec + swing;
			
			if(min < 0f) min = 0f;
			if(max < 0f) max = 0f;
		}
	}
	
	public float Second
	{
		get { return (sec); }
		set
		{
			sec = value;
			
			min = sec - swing;
			max = sec + swing;
			
			if(min < 0f) min = 0f;
			if(max < 0f) max = 0f;
		}
	}
	
	public override IEnumerator ExecuteAI()
	{
		float timeToWait = Random.Range(min, max);
		while(timeToWait > 0f)
		{
			timeToWait -= Time.deltaTime;
			yield return null;
		}
	}
}
