/*
 * Teleports the enemy to Node within one step, setting both the GaussianMovement position and the
 * transform. Node must be set beforehand.
 */
using UnityEngine;
using System.Collections;

public class EntityAIWarpToNode : EntityAI
{
	StageNodeAI node;
	GaussianMovement gaussian;

	public EntityAIWarpToNode(EntityEnemy _entity, GaussianMovement _gaussian) : base(_entity)
	{
		entity = _entity;
		gaussian = _gaussian;
	}

	public StageNodeAI Node
	{
		get
		{
			return node;
		}
		set
		{
			node = value;
		}
	}

	public override IEnumerator ExecuteAI()
	{
		gaussian.SetPosition(node.transform.position);
		entity.transform.position = node.transform.position;
		yield break;
	}
}
