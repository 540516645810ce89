/*
 * Walks a chain of StageNodeAI nodes. For each one, it sets the gaussian target to the node's
 * position and waits moveTime seconds. It keeps choosing onward only while the reached node is a
 * checkpoint. It stops on a null choice or a non-checkpoint node. Node is left on the last node
 * reached, so the next run continues from there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EntityAIGaussianMove : EntityAI
{
	private StageNodeAI node;
	private StageNodeAI nextNode;
	private GaussianMovement gaussian;
	
	private float moveTime = 3f;
	
	public EntityAIGaussianMove(EntityEnemy _entity, GaussianMovement _gaussian, StageNodeAI _node) : base(_entity)
	{
		this.entity = _entity;
		this.gaussian = _gaussian;
		this.node = _node;
	}
	
	public StageNodeAI Node
	{
		get { return (node); }
		set { node = value; }
	}
	
	public float MoveTime
	{
		get { return (moveTime); }
		set
		{
			moveTime = value;
			// Negative values clamp to zero, so the wait is never negative.
			if(moveTime < 0f) moveTime = 0f;
		}
	}
	
	public override IEnumerator ExecuteAI()
	{
		if(node == null) yield break;
		nextNode = node.Choose();
		
		while(true)
		{
			if(nextNode == null) break;
			
			node = nextNode;
			gaussian.SetPosition(node.transform.position);
			yield return new WaitForSeconds(moveTime);
			
			if(node.IsCheckpoint) {
				nextNode = node.Choose();
			}
			else {
				break;
			}
		}
	}
}
