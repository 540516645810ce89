/*
 * Drives an enemy along a chain of StageNodeAI nodes as a coroutine. Each leg picks a gait from
 * the straight-line distance, turns toward the node, then moves there, waiting on each entity
 * coroutine in turn. A checkpoint node hands on to the node it chooses. The first non-checkpoint
 * node ends the walk with a turn toward the player.
 */
using UnityEngine;
using System.Collections;

public class EntityAIRunToNodePath : EntityAI
{
	public enum AIMoveType
	{
		Walk, Run, Sprint
	}

	const int ROUND = 3;
	const float RECOIL_DELAY = 0.2f;

	const float MOVE_WALK_SPEED = 2.5f;
	const float MOVE_WALK_CAP = 1f;
	const float MOVE_RUN_SPEED = 5;
	const float MOVE_RUN_CAP = 2;
	const float MOVE_SPRINT_SPEED = 7;
	const float MOVE_SPRINT_CAP = 4;

	const float FACE_SPEED = 360;
	const float FACE_CAP = 60;

	StageNodeAI node;
	AIMoveType moveType;
	StageNodeAI nextNode;
	EntityAnimationSoldier animation;
	PlayerController player;

	float moveSpeed = MOVE_RUN_SPEED;
	float moveCap = 3;

	public EntityAIRunToNodePath(EntityEnemy _entity, EntityAnimationSoldier _animation, StageNodeAI _path, PlayerController _player) : base(_entity)
	{
		entity = _entity;
		animation = _animation;
		node = _path;
		player = _player;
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

	public AIMoveType MoveType
	{
		get
		{
			return moveType;
		}
	}

	public override IEnumerator ExecuteAI()
	{
		if (node == null)
			yield break;

		// Choose on the starting node picks the first target, and a null choice at any point ends
		// the route without further movement.
		nextNode = node.Choose();

		while (nextNode != null)
		{
			node = nextNode;
			
			float distance = Vector3.Distance(entity.transform.position, node.transform.position);
			// Gait comes from distance: under 5 walks, 5 up to 10 runs, and 10 or more sprints.
			// For example, 7 units gives Run with speed 5 and cap 2.
			if (distance < MOVE_RUN_SPEED)
			{
				moveType = AIMoveType.Walk;
				moveSpeed = MOVE_WALK_SPEED;
				moveCap = MOVE_WALK_CAP;
			}
			else if (distance < 10)
			{
				moveType = AIMoveType.Run;
				moveSpeed = MOVE_RUN_SPEED;
				moveCap = MOVE_RUN_CAP;
			}
			else
			{
				moveType = AIMoveType.Sprint;
				moveSpeed = MOVE_SPRINT_SPEED;
				moveCap = MOVE_SPRINT_CAP;
			}

			// Facing finishes before the move starts because each call is yielded in order.
			yield return entity.StartCoroutine(entity.FaceRoutine(FACE_SPEED, FACE_CAP, entity.transform, node.transform.position, animation));
			yield return entity.StartMove(moveSpeed, moveCap, entity.transform, node.transform.position, animation);

			if(node.IsCheckpoint)
			{
				nextNode = node.Choose();
			}
			else
			{
				yield return entity.StartCoroutine(entity.FaceRoutine(FACE_SPEED, FACE_CAP, entity.transform, player.transform.position, animation));
				break;
			}
		}
	}
}
