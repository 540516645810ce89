/*
 * Fires a single rocket at a living, visible player after a three-second warning. The aim snaps
 * up, and the ray and player warning show for the same time. A rocket entity is then spawned from
 * the muzzle toward the player and given a target marker on the player's duck transform.
 */
using UnityEngine;
using System.Collections;

public class EntityAIShootRPGToPlayer : EntityAI
{
	const float WARN_TIME = 3;
	const float SPEED = 0.5f;
	const float DELAY = 1;
	const float FACE_SPEED = 360;
	const float FACE_CAP = 60;

	PlayerController player;
	Weapon weapon;
	EntityAnimationSoldier animation;

	public EntityAIShootRPGToPlayer(EntityEnemy _entity, EntityAnimationSoldier _animation, Weapon _weapon, PlayerController _player) : base(_entity)
	{
		entity = _entity;
		weapon = _weapon;
		player = _player;
		animation = _animation;
	}

	public override IEnumerator ExecuteAI()
	{
		if (player.IsDead)
			yield break;

		if (!entity.IsTargetOnSight(player))
			yield break;

		animation.ForceAim(true);
		weapon.ray.Show(player.transform, WARN_TIME);
		player.Warn(entity, WARN_TIME);

		yield return new WaitForSeconds(WARN_TIME);

		if (weapon.muzzle != null)
		{
			weapon.muzzle.Play();
		}
		animation.Shoot();
		EntityEnemyRPG rpg = StageBaseEntity.Instance.ShootEnemyRPG(weapon.front.position, player.transform.position);
		rpg.Target(VRGameplayTargetEffect.Instance.SetTarget(player.duckTransform, rpg.transform, 8));
		AudioManager.Instance.Play(weapon.audioClips[0], weapon.front.position, GameAudioCategory.GunShot);

		// Aim is held one second after launch before easing down.
		yield return new WaitForSeconds(DELAY);
		animation.Aim(false);
	}
}
