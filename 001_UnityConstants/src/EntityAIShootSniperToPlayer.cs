/*
 * Takes one warned shot at a living, visible player. After a one-second warning it deals damage
 * with multiplier 1, draws a trail within 0.1 units of the player, and plays sound, flash and the
 * shoot animation. It then holds aim three seconds before easing it down.
 */
using UnityEngine;
using System.Collections;

public class EntityAIShootSniperToPlayer : EntityAI
{
	const float SPEED = 0.5f;
	const float WARN_TIME = 1;
	const float DELAY = 3;
	const float FACE_SPEED = 360;
	const float FACE_CAP = 60;

	PlayerController player;
	Weapon weapon;
	EntityAnimationSoldier animation;

	public EntityAIShootSniperToPlayer(EntityEnemy _entity, EntityAnimationSoldier _animation, Weapon _weapon, PlayerController _player) : base(_entity)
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

		// Line of sight is checked once before the warning and not again before the damage is
		// dealt.
		if (!entity.IsTargetOnSight(player))
			yield break;

		animation.ForceAim(true);
		weapon.ray.Show(player.transform, WARN_TIME);
		player.Warn(entity, WARN_TIME);

		yield return new WaitForSeconds(WARN_TIME);

		player.DealDamage(entity, weapon, 1);
		GameplayManager.Instance.bulletTrail.ShootEnemyBullet(weapon.front.position, BulletTrailManager.RandomInCircle(player.transform.position, 0.1f), 0, 1);
		AudioManager.Instance.Play(weapon.audioClips[0], weapon.front.position, GameAudioCategory.GunShot);

		if (weapon.muzzle != null)
		{
			weapon.muzzle.Play();
		}
		animation.Shoot();

		yield return new WaitForSeconds(DELAY);
		animation.Aim(false);
	}
}
