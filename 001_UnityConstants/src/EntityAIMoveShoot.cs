using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs a move and, while it goes on, starts shots every 1 to 2 seconds whenever the move type is
/// Walk and the last shot has ended.
/// </summary>
public class EntityAIMoveShoot : EntityAI
{
	private EntityAIRunToNodePath aiMove;
	private EntityAI aiShoot;
	
	public EntityAIMoveShoot(EntityEnemy _entity, EntityAIRunToNodePath _aiMove, EntityAI _aiShoot) : base(_entity)
	{
		this.entity = _entity;
		this.aiMove = _aiMove;
		this.aiShoot = _aiShoot;
	}
	
	public override IEnumerator ExecuteAI()
	{
		bool isMoveDone = false;
		// Starts true so that, if no shot is ever fired, only the move is waited for.
		bool isShootDone = true;
		
		// Both children run on the entity's own coroutines in parallel with this one.
		entity.StartCoroutine(ExecuteParallelAI(aiMove, (x) => isMoveDone = x));
		
		do {
			yield return new WaitForSeconds(Random.Range(1f, 2f));
			
			if(aiMove.MoveType == EntityAIRunToNodePath.AIMoveType.Walk && isShootDone)
			{
				isShootDone = false;
				entity.StartCoroutine(ExecuteParallelAI(aiShoot, (x) => isShootDone = x));
			}
			
		}while(isMoveDone == false);
		
		// Finishes only after both the move and the last shot started have ended.
		while(isMoveDone == false || isShootDone == false) {
			yield return null;
		}
	}
}
