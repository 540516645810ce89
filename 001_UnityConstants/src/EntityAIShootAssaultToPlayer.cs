/*
 * Runs a warned three-shot burst on a living, visible player. The aim snaps up, and a warning ray
 * and player warning last one second. Each shot then deals damage with multiplier 1 alongside a
 * trail, sound, flash and animation.
 */
using UnityEngine;
using System.Collections;

public class EntityAIShootAssaultToPlayer : EntityAI
{
	const int ROUND = 3;
	const float WARN_TIME = 1;
	const float SPEED = 0.5f;
	const float RECOIL_DELAY = 0.2f;
	const float DELAY = 0.5f;
	const float FACE_SPEED = 360;
	const float FACE_CAP = 60;

	PlayerController player;
	EntityAnimationSoldier animation;
	Weapon weapon;

	public EntityAIShootAssaultToPlayer(EntityEnemy _entity, EntityAnimationSoldier _animation, Weapon _weapon, PlayerController _player) : base(_entity)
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

		// Timeline: a 1 s warning, three shots 0.2 s apart and a 0.5 s hold, so about 2.1 s pass
		// before the aim is released.
		int round = ROUND;
		while (round > 0)
		{
			round--;

			player.DealDamage(entity, weapon, 1);
			// Spread here is 0.1 units, tighter than the idle burst's 0.5.
			GameplayManager.Instance.bulletTrail.ShootEnemyBullet(weapon.front.position, BulletTrailManager.RandomInCircle(player.transform.position, 0.1f), RECOIL_DELAY, 0.4f);
			AudioManager.Instance.Play(weapon.audioClips[0], weapon.front.position, GameAudioCategory.GunShot);
			if (weapon.muzzle != null)
			{
				weapon.muzzle.Play();
			}
			animation.Shoot();
			yield return new WaitForSeconds(RECOIL_DELAY);
		}

		yield return new WaitForSeconds(DELAY);
		animation.Aim(false);
	}
}
