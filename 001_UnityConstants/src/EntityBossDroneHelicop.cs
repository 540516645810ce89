/*
 * Runs a helicopter boss through an attack script gated by health. Set and SetAIValue must supply
 * the node, player and scene objects before InitializeAI builds the move, gatling, missile, naplam
 * and crash tasks. ExecuteTask then runs those tasks one after another through StartAI, with a
 * move after each attack. Between phases it changes tuning values on the shared task objects, and
 * later runs pick them up. When health reaches zero, the crash task drops the boss onto a floor
 * target and ends by calling OnEntityDead.
 */
using UnityEngine;
using System;
using System.Collections;
using TalteBex;

public class EntityBossDroneHelicop : EntityEnemy, IEntitySequence, IEntityTimeScaled
{
	public Action onSequenceRestart;

	[SerializeField]
	private ParticleHealthEffect healthParticle;

	[SerializeField]
	private GaussianMovement gaussian;

	[SerializeField]
	private Weapon[] weaponGatling;

	[SerializeField]
	private Transform[] missileDirection;

	[SerializeField]
	private Transform naplamDirection;

	private StageNodeAI node;
	private PlayerController player;

	private EntityDecoy naplamDecoy;
	private EntityNaplamBomb naplamBomb;
	private Transform naplamFloorTarget;
	private Transform crashFloorTarget;
	private BulletTimeManager bulletTime;

	private EntityAIBossDroneHelicopMove taskMove;
	private EntityAIBossDroneHelicopGatling taskShootGatling;
	private EntityAIBossDroneHelicopMissile taskShootMissile;
	private EntityAIBossDroneHelicopNaplam taskShootNaplam;
	private EntityAIBossDroneHelicopCrash taskCrash;
	private float currentTimeScale = 1f;

	public override void OnEntitySpawn()
	{
		base.OnEntitySpawn();
		// The stat is rebuilt on each spawn, so every spawn starts at the full 800 health from
		// DefaultEntityStat.
		stat = DefaultEntityStat();
	}

	public void Set(StageNodeAI _node, PlayerController _player)
	{
		node = _node;
		player = _player;
		transform.position = _node.transform.position;
	}

	public override EntityStat DefaultEntityStat()
	{
		return new EntityStat(800f, 0f);
	}

	public void SetAIValue(EntityDecoy _decoy, EntityNaplamBomb _bomb, Transform _floorTarget, Transform _crashTarget, BulletTimeManager _bulletTime)
	{
		naplamDecoy = _decoy;
		naplamBomb = _bomb;
		naplamFloorTarget = _floorTarget;
		bulletTime = _bulletTime;
		crashFloorTarget = _crashTarget;
	}

	public override void InitializeAI()
	{
		base.InitializeAI();
		// The tasks keep the references passed here, so node, player and the SetAIValue fields
		// must already be set. Reassigning those fields later does not reach the tasks.
		taskMove = new EntityAIBossDroneHelicopMove(this, gaussian, node, player.transform);
		taskShootGatling = new EntityAIBossDroneHelicopGatling(this, weaponGatling, player);
		taskShootMissile = new EntityAIBossDroneHelicopMissile(this, player, missileDirection, bulletTime);
		taskShootNaplam = new EntityAIBossDroneHelicopNaplam(this, player, naplamDecoy, naplamBomb, naplamFloorTarget, naplamDirection);
		taskCrash = new EntityAIBossDroneHelicopCrash(this, crashFloorTarget);
		animator.SetTrigger("Propeller");
		PlaySound(audioClips[0], 0);
	}

	public override void OnEntityDamage(float _damage)
	{
		if (onDamage != null)
			onDamage();
		Damage(_damage);
		// HealthPercent is read after Damage, so the particle effect shows the reduced health.
		healthParticle.SetHealth(stat.HealthPercent);
	}

	public override void OnEntityDead()
	{
		Singleton<GameplayManager>.Instance.gameplayStat.AddScore(GameScoreConstant.ScoreBossHelicop);
		Singleton<VRGameplayScoreEffect>.Instance.Show(player.transform, transform, GameScoreConstant.ScoreBossHelicop, false);
		base.OnEntityDead();
	}

	public override IEnumerator ExecuteTask()
	{
		// The move task uses MoveSpeed as seconds to wait at a node, not as a speed. The opening
		// move waits 6 s with smoothTime 3. The cached smoothTime is then restored so later moves
		// use the inspector value.
		float cacheSmoothTime = gaussian.smoothTime;
		gaussian.enabled = true;
		gaussian.smoothTime = 3f;
		taskMove.MoveSpeed = 6f;
		yield return StartAI(taskMove);
		gaussian.smoothTime = cacheSmoothTime;
		taskMove.MoveSpeed = 3f;
		taskShootGatling.ChargeTime = 2f;
		// Phase one alternates gatling and move while health is above 80%, that is above 640 of
		// 800. Health is only checked between pairs, so damage taken mid-attack never cuts a pair
		// short.
		while (stat.HealthPercent > 0.8f)
		{
			yield return StartAI(taskShootGatling);
			yield return StartAI(taskMove);
		}
		// behaviorCount counts regular attacks, and every fourth slot becomes a missile volley.
		// For example, counts 0, 1 and 2 run gatling, and at 3 the count resets and missiles fire.
		int behaviorCount = 0;
		// One missile volley opens phase two, unless phase one already pushed health to 50% or
		// lower.
		if (stat.HealthPercent > 0.5f)
		{
			yield return StartAI(taskShootMissile);
			yield return StartAI(taskMove);
		}
		while (stat.HealthPercent > 0.5f)
		{
			if (behaviorCount < 3)
			{
				behaviorCount++;
				yield return StartAI(taskShootGatling);
				yield return StartAI(taskMove);
			}
			else
			{
				behaviorCount = 0;
				yield return StartAI(taskShootMissile);
				yield return StartAI(taskMove);
			}
		}
		// Phase three shortens timing: moves wait 1.5 s and gatling charges for 1 s. The first
		// naplam waits 6 s and later ones wait 4 s.
		taskMove.MoveSpeed = 1.5f;
		taskShootGatling.ChargeTime = 1f;
		taskShootNaplam.Delay = 6f;
		behaviorCount = 0;
		if (stat.HealthPercent > 0f)
		{
			yield return StartAI(taskShootNaplam);
			yield return StartAI(taskMove);
		}
		taskShootNaplam.Delay = 4f;
		while (stat.HealthPercent > 0f)
		{
			if (behaviorCount < 3)
			{
				behaviorCount++;
				// A Range(0,1) roll above 0.6 gives gatling about 40% of the regular slots, and
				// naplam takes the rest.
				if (UnityEngine.Random.Range(0f, 1f) > 0.6f)
				{
					yield return StartAI(taskShootGatling);
					yield return StartAI(taskMove);
				}
				else
				{
					yield return StartAI(taskShootNaplam);
					yield return StartAI(taskMove);
				}
			}
			else
			{
				behaviorCount = 0;
				yield return StartAI(taskShootMissile);
				yield return StartAI(taskMove);
			}
		}
		// Gaussian movement is switched off so it stops steering the boss while the crash task
		// writes the position directly.
		gaussian.enabled = false;
		yield return StartAI(taskCrash);
		yield break;
	}

	public void OnTimeScaleUpdate(float _timeScale)
	{
		currentTimeScale = _timeScale;
		animator.speed = currentTimeScale;
	}

	public void OnSequenceRestart()
	{
		if (onSequenceRestart != null)
			onSequenceRestart();
	}
}

public class EntityAIBossDroneHelicopMove : EntityAI
{
	private GaussianMovement gaussian;
	private StageNodeAI path;
	private StageNodeAI nextPath;
	private Transform look;

	private Vector3 euler;
	private float moveSpeed = 3f;

	public EntityAIBossDroneHelicopMove(EntityEnemy _entity, GaussianMovement _gaussian, StageNodeAI _path, Transform _look) : base(_entity)
	{
		entity = _entity;
		gaussian = _gaussian;
		path = _path;
		look = _look;
	}

	public float MoveSpeed
	{
		set
		{
			moveSpeed = value;
			if (moveSpeed < 0f)
				moveSpeed = 0f;
		}
		get
		{
			return moveSpeed;
		}
	}

	/// <summary>
	/// time is set only once. The first node gets the full wait, and each following checkpoint is
	/// passed through Choose with no wait. The loop ends on the first node that is not a
	/// checkpoint. path is kept in the field, so the next run chooses onward from where this run
	/// ended.
	/// </summary>
	public override IEnumerator ExecuteAI()
	{
		float time = moveSpeed;
		Vector3 currentPos = entity.transform.position;
		nextPath = path.Choose();
		while (true)
		{
			path = nextPath;
			Vector3 distancePos = (path.transform.position - currentPos).normalized * 45f;
			distancePos.y = 0f;
			gaussian.SetPosition(path.transform.position);
			while (time > 0f)
			{
				time -= Time.deltaTime;
				Face(look);
				yield return null;
			}
			if (path.IsCheckpoint)
				nextPath = path.Choose();
			else
				break;
		}
		yield break;
	}

	void Face(Transform _target)
	{
		entity.transform.LookAt(_target);
		euler = entity.transform.rotation.eulerAngles;
		// Pitch is zeroed so the boss only yaws toward the player and stays level.
		euler.x = 0f;
		entity.transform.rotation = Quaternion.Euler(euler);
	}
}

public class EntityAIBossDroneHelicopGatling : EntityAI
{
	private const float ROUND_DELAY = 0.1f;

	private Weapon[] weapon;

	private PlayerController player;
	private float chargeTime = 2f;
	private int round = 10;

	public EntityAIBossDroneHelicopGatling(EntityEnemy _entity, Weapon[] _weapon, PlayerController _player) : base(_entity)
	{
		entity = _entity;
		weapon = _weapon;
		player = _player;
	}

	public float ChargeTime
	{
		set
		{
			chargeTime = value;
			if (chargeTime < 0f)
				chargeTime = 0f;
		}
		get
		{
			return chargeTime;
		}
	}

	public int Round
	{
		set
		{
			round = value;
			if (round < 0)
				round = 0;
		}
		get
		{
			return round;
		}
	}

	public override IEnumerator ExecuteAI()
	{
		// The counters are copied from the settings so each run starts fresh. With 10 rounds at
		// ROUND_DELAY 0.1, the volley lasts about one second after the charge.
		int roundCount = round;
		float time = chargeTime;
		// If the player is dead the task ends at once, so the caller's loop just moves without
		// attacking.
		if (player.IsDead)
			yield break;
		weapon[0].ray.Show(player.transform, chargeTime);
		weapon[1].ray.Show(player.transform, chargeTime);
		player.Warn(entity, chargeTime);
		// The charge sound depends on charge length: the 2 s charge of the early phases plays clip
		// 2, and the 1 s charge of phase three plays clip 3.
		if (chargeTime > 1.5f)
			entity.PlaySound(entity.audioClips[2], 1);
		else
			entity.PlaySound(entity.audioClips[3], 1);
		while (time > 0f)
		{
			time -= Time.deltaTime;
			// Both rays keep re-aiming at the player's target offset on every frame of the charge.
			weapon[0].ray.transform.LookAt(player.transform.position + PlayerController.PlayerTargetOffset);
			weapon[1].ray.transform.LookAt(player.transform.position + PlayerController.PlayerTargetOffset);
			yield return null;
		}
		entity.PlaySound(entity.audioClips[4], 2);
		while (roundCount > 0)
		{
			roundCount--;
			// Damage is dealt directly each round by both weapons. The trails are visual only,
			// aimed at a random point within 0.1 of the player.
			player.DealDamage(entity, weapon[0], 1f);
			player.DealDamage(entity, weapon[1], 1f);
			weapon[0].muzzle.Play();
			weapon[1].muzzle.Play();
			Singleton<GameplayManager>.Instance.bulletTrail.ShootEnemyBullet(weapon[0].front.position, BulletTrailManager.RandomInCircle(player.transform.position, 0.1f), 0.2f, 0.2f);
			Singleton<GameplayManager>.Instance.bulletTrail.ShootEnemyBullet(weapon[1].front.position, BulletTrailManager.RandomInCircle(player.transform.position, 0.1f), 0.2f, 0.2f);
			yield return new WaitForSeconds(ROUND_DELAY);
		}
		yield break;
	}
}

public class EntityAIBossDroneHelicopMissile : EntityAI
{
	private const int ROUND = 5;
	private const float ROUND_DELAY = 0.15f;
	private const float SHOOT_DELAY = 0.5f;
	private const float BULLETTIME = 6f;

	private PlayerController player;
	private Transform[] directions;
	private BulletTimeManager bulletTime;

	public EntityAIBossDroneHelicopMissile(EntityEnemy _entity, PlayerController _player, Transform[] _directions, BulletTimeManager _bulletTime) : base(_entity)
	{
		entity = _entity;
		player = _player;
		directions = _directions;
		bulletTime = _bulletTime;
	}

	public override IEnumerator ExecuteAI()
	{
		// Five missiles launch 0.15 s apart, each from a random direction transform. The do-while
		// rerolls whenever the index repeats the previous one, so directions needs at least two
		// entries.
		var list = new System.Collections.Generic.List<EntityMissileRocket>();
		int round = ROUND;
		int missileIDold = -1;
		if (player.IsDead)
			yield break;
		while (round > 0)
		{
			round--;
			int missileID;
			do
			{
				missileID = UnityEngine.Random.Range(0, directions.Length);
			}
			while (missileIDold == missileID);
			missileIDold = missileID;
			var missile = CacheBehaviourInstance<StageBaseEntity>.Instance.LaunchRocketMissileBoss(entity.transform.position, directions[missileID].rotation, player.transform);
			list.Add(missile);
			// round % 2 + 1 alternates the audio channel: after the decrement, round 4 gives 1,
			// round 3 gives 2, and so on.
			entity.PlaySound(entity.audioClips[5], round % 2 + 1);
			yield return new WaitForSeconds(ROUND_DELAY);
		}
		yield return new WaitForSeconds(SHOOT_DELAY);
		// After a 0.5 s pause, each missile still alive gets a 6 s target marker, and bullet time
		// slows to 0.5 for the same 6 s. The task then waits until BulletTimeCount reaches zero.
		for (int i = 0; i < list.Count; i++)
		{
			if (!list[i].IsDead)
				list[i].Target(Singleton<VRGameplayTargetEffect>.Instance.SetTarget(player.duckTransform, list[i].transform, BULLETTIME));
		}
		bulletTime.TimeScale(0.5f, BULLETTIME);
		while (BulletTimeManager.BulletTimeCount > 0)
		{
			yield return null;
		}
		yield break;
	}
}

public class EntityAIBossDroneHelicopNaplam : EntityAI
{
	private PlayerController player;
	private Transform direction;
	private Transform floorTarget;
	private EntityDecoy decoy;
	private EntityNaplamBomb naplam;
	private float delay = 5f;

	public EntityAIBossDroneHelicopNaplam(EntityEnemy _entity, PlayerController _player, EntityDecoy _decoy, EntityNaplamBomb _naplam, Transform _floorTarget, Transform _direction) : base(_entity)
	{
		entity = _entity;
		player = _player;
		decoy = _decoy;
		naplam = _naplam;
		floorTarget = _floorTarget;
		direction = _direction;
	}

	public float Delay
	{
		set
		{
			delay = value;
			if (delay < 0f)
				delay = 0f;
		}
		get
		{
			return delay;
		}
	}

	public override IEnumerator ExecuteAI()
	{
		if (player.IsDead)
			yield break;
		// The decoy flies toward the floor target. When its onDecoy fires, it is swapped for the
		// naplam bomb, launched at where the player stands at that moment, and the player evades
		// until onExplode. The callbacks are reassigned on each run, replacing the earlier ones.
		decoy.gameObject.SetActive(true);
		decoy.onDecoy = () =>
		{
			Singleton<AudioManager>.Instance.Play(decoy.audioClips[0], decoy.transform.position, GameAudioCategory.Explosion);
			Singleton<GameplayManager>.Instance.bulletTrail.ExplosionMissile(decoy.transform.position);
			decoy.gameObject.SetActive(false);
			naplam.gameObject.SetActive(true);
			naplam.onExplode = () =>
			{
				player.EndEvade();
				naplam.gameObject.SetActive(false);
			};
			naplam.Launch(decoy.transform.position, player.transform.position);
			player.StartEvade();
		};
		decoy.Launch(direction.position, floorTarget);
		entity.PlaySound(entity.audioClips[6], 2);
		// The task does not wait for the bomb; it waits only Delay seconds, so the next move can
		// start while the bomb is still in flight.
		yield return new WaitForSeconds(delay);
		yield break;
	}
}

public class EntityAIBossDroneHelicopCrash : EntityAI
{
	private const float ANIMATION_LENGTH = 2.5f;

	private Transform target;

	public EntityAIBossDroneHelicopCrash(EntityEnemy _entity, Transform _target) : base(_entity)
	{
		entity = _entity;
		target = _target;
	}

	public override IEnumerator ExecuteAI()
	{
		// lerp rises from 0 to 1 over 2.5 s, and QuadEaseIn makes the fall start slow and speed
		// up. For example, at 1.25 s lerp is 0.5 and the eased factor is 0.25, so the boss is a
		// quarter of the way down.
		float lerp = 0f;
		float time = 0f;
		Vector3 currentPos = entity.transform.position;
		entity.animator.SetTrigger("Dead");
		Singleton<AudioManager>.Instance.Play(entity.audioClips[7], entity.transform.position, GameAudioCategory.Explosion);
		Singleton<GameplayManager>.Instance.bulletTrail.ExplosionMissile(entity.transform.position);
		entity.PlaySound(entity.audioClips[1], 0);
		while (lerp < 1f)
		{
			time += Time.deltaTime;
			lerp = time / ANIMATION_LENGTH;
			entity.transform.position = Vector3.Lerp(currentPos, target.position, Easing.QuadEaseIn(lerp, 0f, 1f, 1f));
			yield return null;
		}
		Singleton<GameplayManager>.Instance.bulletTrail.CustomParticle(2, entity.transform.position);
		Singleton<AudioManager>.Instance.Play(entity.audioClips[7], entity.transform.position, GameAudioCategory.Explosion);
		// Death handling and score run only here, after the landing effects, rather than when
		// health first reaches zero.
		entity.OnEntityDead();
		yield break;
	}
}
