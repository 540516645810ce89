/*
 * Fires a burst at the player only while the player is alive and in the enemy's line of sight,
 * then holds aim for a random pause before lowering it. The burst spawns bullet trails, gunshot
 * sounds, muzzle flashes and shoot animations, and no damage call is made here. Second and Swing
 * together define the length of the pause.
 */
using UnityEngine;
using System.Collections;

public class EntityAIShootAssaultIdle : EntityAI
{
	const int ROUND_MIN = 1;
	const int ROUND_MAX = 10;
	const float SPEED = 0.5f;
	const float RECOIL_DELAY_MIN = 0.1f;
	const float RECOIL_DELAY_MAX = 0.2f;
	const float FACE_SPEED = 360;
	const float FACE_CAP = 60;

	float swing;
	float sec;
	float min;
	float max;

	PlayerController player;
	EntityAnimationSoldier animation;
	Weapon weapon;

	public EntityAIShootAssaultIdle(EntityEnemy _entity, EntityAnimationSoldier _animation, Weapon _weapon, PlayerController _player) : base(_entity)
	{
		entity = _entity;
		weapon = _weapon;
		player = _player;
		animation = _animation;
		Second = 0;
		Swing = 0;
	}
	public EntityAIShootAssaultIdle(EntityEnemy _entity, EntityAnimationSoldier _animation, Weapon _weapon, PlayerController _player, float _sec) : base(_entity)
	{
		entity = _entity;
		weapon = _weapon;
		player = _player;
		animation = _animation;
		Second = _sec;
		Swing = 0;
	}
	public EntityAIShootAssaultIdle(EntityEnemy _entity, EntityAnimationSoldier _animation, Weapon _weapon, PlayerController _player, float _sec, float _swing) : base(_entity)
	{
		entity = _entity;
		weapon = _weapon;
		player = _player;
		animation = _animation;
		Second = _sec;
		Swing = _swing;
	}

	/// <summary>
	/// Setting either Second or Swing recomputes min and max as Second minus and plus Swing,
	/// floored at 0. For example, Second 1 and Swing 2 give a pause between 0 and 3 seconds.
	/// </summary>
	public float Swing
	{
		get
		{
			return swing;
		}
		set
		{
			swing = value;
			min = sec - swing;
			max = sec + swing;
			if (min < 0)
			{
				min = 0;
			}
			if (max < 0)
			{
				max = 0;
			}
		}
	}

	public float Second
	{
		get
		{
			return sec;
		}
		set
		{
			sec = value;
			min = sec - swing;
			max = sec + swing;
			if(min < 0)
			{
				min = 0;
			}
			if (max < 0)
			{
				max = 0;
			}
		}
	}

	public override IEnumerator ExecuteAI()
	{
		if (player.IsDead)
			yield break;

		if (!entity.IsTargetOnSight(player))
			yield break;

		animation.Aim(true);

		// Integer Random.Range excludes its upper bound, so a burst has 1 to 9 shots, each spaced
		// 0.1 to 0.2 seconds apart.
		int round = Random.Range(ROUND_MIN, ROUND_MAX);
		while (round > 0)
		{
			round--;
			// Bullets land somewhere within 0.5 units of the player's position.
			GameplayManager.Instance.bulletTrail.ShootEnemyBullet(weapon.front.position, BulletTrailManager.RandomInCircle(player.transform.position, 0.5f), RECOIL_DELAY_MAX, 0.4f);
			AudioManager.Instance.Play(weapon.audioClips[0], weapon.front.position, GameAudioCategory.GunShot);
			if (weapon.muzzle != null)
			{
				weapon.muzzle.Play();
			}
			animation.Shoot();
			yield return new WaitForSeconds(Random.Range(RECOIL_DELAY_MIN, RECOIL_DELAY_MAX));
		}

		float timeToWait = Random.Range(min, max);
		yield return new WaitForSeconds(timeToWait);
		animation.Aim(false);
	}
}
