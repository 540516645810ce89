/*
 * Makes the soldier sit, wait a random time, then stand, but only when the node has a living
 * bunker. Example: sec 3 and swing 1 give a wait of 2 to 4 s, so 4 to 6 s in total with the two
 * fixed delays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EntityAIHideInBunker : EntityAI
{
	private const float SITDOWN_DELAY = 1f;
	private const float STANDUP_DELAY = 1f;
	
	private EntityAnimationSoldier animation;
	
	private StageNodeAI node;
	
	private float min;
	private float max;
	private float swing;
	
	private float sec;
	
	public EntityAIHideInBunker(EntityEnemy _entity, EntityAnimationSoldier _animation, float _sec, float _swing = 0f) : base(_entity)
	{
		this.entity = _entity;
		this.animation = _animation;
		this.swing = _swing;
		// Swing is assigned first so that Second builds the range from it.
		Second = _sec;
		
		// The clamp happens only here, after the constructor's Second.
		if(min < 0f) min = 0f;
		if(max < 0f) max = 0f;
	}
	
	public StageNodeAI Node
	{
		get { return (node); }
		set { node = value; }
	}
	
	public float Second
	{
		get { return (sec); }
		set
		{
			sec = value;
			min = sec - swing;
			max = sec + swing;
		}
	}
	
	public override IEnumerator ExecuteAI()
	{
		// Node must be set before running; its bunker is read right after.
		float timeToWait = Random.Range(min, max);
		
		if(node.bunker == null) yield break;
		if(node.bunker.IsDead) yield break;
		
		animation.Sit(true);
		
		yield return new WaitForSeconds(SITDOWN_DELAY);
		
		yield return new WaitForSeconds(timeToWait);
		
		animation.Sit(false);
		
		yield return new WaitForSeconds(STANDUP_DELAY);
	}
}
