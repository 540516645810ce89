/*
 * Turns the enemy toward the player, then acts only if the player is alive and visible. It plays
 * the throw animation, spawns a bomb from the hand position aimed at the player's position after
 * 0.6 seconds, and finishes 0.4 seconds later.
 */
using UnityEngine;
using System.Collections;

public class EntityAIThrowBombToPlayer : EntityAI
{
	const float ANIMATION_THROW = 0.6f;
	const float THROW_DELAY = 0.4f;
	const float FACE_SPEED = 360;
	const float FACE_CAP = 60;

	PlayerController player;
	EntityAnimationSoldier animation;
	Transform hand;

	public EntityAIThrowBombToPlayer(EntityEnemy _entity, PlayerController _player, Transform _hand, EntityAnimationSoldier _animation) : base(_entity)
	{
		entity = _entity;
		player = _player;
		hand = _hand;
		animation = _animation;
	}

	public override IEnumerator ExecuteAI()
	{
		// Turning happens before the checks, so the enemy faces the player even when no throw
		// follows.
		yield return entity.StartCoroutine(entity.FaceRoutine(FACE_SPEED, FACE_CAP, entity.transform, player.transform.position, animation));

		if (player.IsDead)
			yield break;

		if (!entity.IsTargetOnSight(player))
			yield break;

		animation.Throw();
		yield return new WaitForSeconds(ANIMATION_THROW);
		TalteBex.CacheBehaviourInstance<StageBaseEntity>.Instance.ThrowEnemyBomb(hand.position, player.transform.position);
		yield return new WaitForSeconds(THROW_DELAY);
	}
}
