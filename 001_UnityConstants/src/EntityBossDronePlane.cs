/*
 * Runs a plane boss in cycles, each tied to a chunk of health. Set, SetAIValue and SetPathValue
 * supply scene objects before InitializeAI builds the tasks, and ExecuteTask drives them through
 * StartAI. Each cycle attacks with bullets or beams until 200 health is lost. It then summons a
 * healer and a group of attackers and waits while minionCount is positive. After that it either
 * returns to the center node or, from the fourth cycle on, warps beside the player for a beam
 * strike. The move task turns the plane through Face.
 */
using UnityEngine;
using System;
using System.Collections;
using TalteBex;

public class EntityBossDronePlane : EntityEnemy, IEntitySequence
{
	public Action onSequenceRestart;

	[SerializeField]
	private ParticleHealthEffect healthParticle;

	[SerializeField]
	private GaussianMovement gaussian;

	[SerializeField]
	private Transform leanTransform;

	[SerializeField]
	private Weapon weaponBullet;

	[SerializeField]
	private Weapon weaponBeam;

	[SerializeField]
	private LayerMask weaponMaskBeam;

	[HideInInspector]
	public int minionCount;

	[HideInInspector]
	public Weapon lastWeaponHit = null;

	private EntityAIBossDronePlaneMoveToNode taskMove;
	private EntityAIBossDronePlaneShootBullet taskShootBullet;
	private EntityAIBossDronePlaneShootBeam taskShootBeam;
	private EntityAIBossDronePlaneSummonHealer taskSummonHealer;
	private EntityAIBossDronePlaneSummonAttacker taskSummonAttacker;
	private EntityAIBossDronePlaneBeamStrike taskStrikeBeam;
	private EntityAIBossDronePlaneDestroyed taskDestroyed;
	private EntityAIWarpToNode taskWarpToNode;

	private StageNodeAI node;
	private PlayerController player;
	private StageNodeAI nodeCenter;
	private ParticleSystem particleBeam;
	private EntitySphereHealer entityHealer;
	private EntitySphereAttacker entityAttacker;
	private Pair<StageNodePlayer, StageNodeAI>[] nodePairs;
	private Coroutine coFace = null;

	public override EntityStat DefaultEntityStat()
	{
		return new EntityStat(2200f, 0f);
	}

	public override void OnEntitySpawn()
	{
		base.OnEntitySpawn();
		stat = DefaultEntityStat();
	}

	public void Set(StageNodeAI _node, PlayerController _player)
	{
		node = _node;
		player = _player;
		transform.position = _node.transform.position;
	}

	public void SetAIValue(StageNodeAI _nodeCenter, ParticleSystem _particleBeam, EntitySphereHealer _entityHealer, EntitySphereAttacker _entityAttacker)
	{
		nodeCenter = _nodeCenter;
		particleBeam = _particleBeam;
		entityHealer = _entityHealer;
		entityAttacker = _entityAttacker;
	}

	public void SetPathValue(Pair<StageNodePlayer, StageNodeAI>[] _nodePairs)
	{
		nodePairs = _nodePairs;
	}

	public override void InitializeAI()
	{
		base.InitializeAI();
		taskMove = new EntityAIBossDronePlaneMoveToNode(this, player, gaussian);
		taskShootBullet = new EntityAIBossDronePlaneShootBullet(this, player, weaponBullet);
		taskShootBeam = new EntityAIBossDronePlaneShootBeam(this, player, weaponBeam, particleBeam, weaponMaskBeam);
		taskSummonHealer = new EntityAIBossDronePlaneSummonHealer(this, player, entityHealer);
		taskSummonAttacker = new EntityAIBossDronePlaneSummonAttacker(this, player, entityAttacker);
		taskStrikeBeam = new EntityAIBossDronePlaneBeamStrike(this, player, taskMove, weaponBeam, particleBeam, weaponMaskBeam);
		taskDestroyed = new EntityAIBossDronePlaneDestroyed(this, nodeCenter, gaussian);
		taskWarpToNode = new EntityAIWarpToNode(this, gaussian);
	}

	public override void DealDamage(EntityBase _entity, Weapon _weapon, float _damageMultiplier)
	{
		// The weapon is recorded before base damage runs, so anything triggered by the damage
		// already sees it. ExecuteTask clears it before each beam strike.
		lastWeaponHit = _weapon;
		base.DealDamage(_entity, _weapon, _damageMultiplier);
	}

	public override void OnEntityDamage(float _damage)
	{
		if (onDamage != null)
			onDamage();
		Damage(_damage);
		healthParticle.SetHealth(stat.HealthPercent);
	}

	public override void OnScoreUpdate()
	{
		base.OnScoreUpdate();
	}

	public override void OnEntityDead()
	{
		Singleton<GameplayManager>.Instance.gameplayStat.AddScore(GameScoreConstant.ScoreBossPlane);
		Singleton<VRGameplayScoreEffect>.Instance.Show(player.transform, transform, GameScoreConstant.ScoreBossPlane, false);
		base.OnEntityDead();
	}

	public void OnSequenceRestart()
	{
		if (onSequenceRestart != null)
			onSequenceRestart();
	}

	public override IEnumerator ExecuteTask()
	{
		int phaseCount = 0;
		yield return null;
		taskMove.Node = nodeCenter;
		taskMove.MinimumDistance = 5f;
		yield return StartAI(taskMove);
		while (stat.Health > 0f)
		{
			float cacheHealth = stat.Health;
			// The attack loop keeps going until 200 health has been lost since the chunk began, or
			// health is at or below 200. For example, starting from 2200, it exits once health
			// falls to 2000 or lower.
			while (cacheHealth - stat.Health < 200f && stat.Health > 200f)
			{
				if (stat.Health == 0f)
					break;
				// A frame passes before each attack, so that while the player is dead, when every
				// attack ends at once, this loop waits instead of spinning.
				yield return null;
				// HealthPercent sets the attack mix. Above 90% only bullets fire. Above 66%
				// bullets fire 80% of the time, above 33% 60%, and below that 40%. Lower health
				// also brings shorter waits, shorter beam charges and a lower BeamSpeed.
				if (stat.HealthPercent > 0.9f)
				{
					taskShootBullet.ChargeTime = 1f;
					taskShootBullet.WaitTime = 2.5f;
					yield return StartAI(taskShootBullet);
				}
				else
				{
					if (stat.HealthPercent > 0.66f)
					{
						taskShootBullet.ChargeTime = 1f;
						taskShootBullet.WaitTime = 2f;
						taskShootBeam.ChargeTime = 3.5f;
						taskShootBeam.BeamSpeed = 7f;
						float random = UnityEngine.Random.Range(0f, 1f);
						if (random < 0.8f)
							yield return StartAI(taskShootBullet);
						else
							yield return StartAI(taskShootBeam);
					}
					else if (stat.HealthPercent > 0.33f)
					{
						taskShootBullet.ChargeTime = 1f;
						taskShootBullet.WaitTime = 1.5f;
						taskShootBeam.ChargeTime = 3f;
						taskShootBeam.BeamSpeed = 5.5f;
						float random = UnityEngine.Random.Range(0f, 1f);
						if (random < 0.6f)
							yield return StartAI(taskShootBullet);
						else
							yield return StartAI(taskShootBeam);
					}
					else
					{
						taskShootBullet.ChargeTime = 1f;
						taskShootBullet.WaitTime = 1f;
						taskShootBeam.ChargeTime = 2.5f;
						taskShootBeam.BeamSpeed = 4.5f;
						float random = UnityEngine.Random.Range(0f, 1f);
						if (random < 0.4f)
							yield return StartAI(taskShootBullet);
						else
							yield return StartAI(taskShootBeam);
					}
				}
			}
			if (stat.Health == 0f)
				break;
			yield return StartAI(taskSummonHealer);
			yield return null;
			if (stat.Health == 0f)
				break;
			// Integer Random.Range excludes its maximum, so the attacker count is 3–4 above 66%,
			// 4–6 above 33%, and 6–8 below that.
			if (stat.HealthPercent > 0.66f)
			{
				taskSummonAttacker.Count = UnityEngine.Random.Range(3, 5);
				taskSummonAttacker.SpawnDelay = 1f;
			}
			else if (stat.HealthPercent > 0.33f)
			{
				taskSummonAttacker.Count = UnityEngine.Random.Range(4, 7);
				taskSummonAttacker.SpawnDelay = 0.75f;
			}
			else
			{
				taskSummonAttacker.Count = UnityEngine.Random.Range(6, 9);
				taskSummonAttacker.SpawnDelay = 0.5f;
			}
			yield return StartAI(taskSummonAttacker);
			taskMove.Node = nodeCenter.Choose();
			taskMove.MinimumDistance = 5f;
			yield return StartAI(taskMove);
			// The cycle holds here while minionCount is above zero, so the boss resumes only once
			// the minions are counted down.
			while (minionCount > 0)
			{
				yield return null;
			}
			if (stat.Health == 0f)
				break;
			// From the fourth cycle on, every cycle ends in a warp and beam strike. The warp node
			// pairs with the player's active node, falling back to the first pair. Node keeps its
			// previous value between cycles, so the null fallback applies only before any node has
			// been set.
			if (++phaseCount > 3)
			{
				for (int i = 0; i < nodePairs.Length; i++)
				{
					if (nodePairs[i].a == player.activeNode)
					{
						taskWarpToNode.Node = nodePairs[i].b;
						break;
					}
				}
				if (taskWarpToNode.Node == null)
					taskWarpToNode.Node = nodePairs[0].b;
				yield return StartAI(taskWarpToNode);
				lastWeaponHit = null;
				// taskMove was passed into the strike task at creation, so setting its Node here
				// chooses where the strike moves.
				taskMove.Node = taskWarpToNode.Node.Choose();
				taskMove.MinimumDistance = 5f;
				yield return StartAI(taskStrikeBeam);
				if (stat.Health == 0f)
					break;
			}
			else
			{
				taskMove.Node = nodeCenter;
				taskMove.MinimumDistance = 5f;
				yield return StartAI(taskMove);
				if (stat.Health == 0f)
					break;
			}
		}
		yield return StartAI(taskDestroyed);
		yield break;
	}

	/// <summary>
	/// Each call hands the new turn to Coroutine through coFace. FaceCoroutine lerps toward the
	/// target's flat direction by _speed times deltaTime each frame for _second seconds, and stops
	/// early if the target is destroyed.
	/// </summary>
	public void Face(Transform _target, float _speed = 2f, float _second = 1f)
	{
		Coroutine(ref coFace, FaceCoroutine(_target, _speed, _second));
	}

	IEnumerator FaceCoroutine(Transform _target, float _speed, float _second)
	{
		float second = _second;
		while (second > 0f)
		{
			if (_target == null)
				yield break;
			second -= Time.deltaTime;
			Vector3 lookPosition = _target.position - transform.position;
			// y is zeroed so the plane only yaws.
			lookPosition.y = 0f;
			Quaternion lookRotation = Quaternion.LookRotation(lookPosition);
			transform.rotation = Quaternion.Lerp(transform.rotation, lookRotation, _speed * Time.deltaTime);
			yield return null;
		}
		yield break;
	}
}

public class EntityAIBossDronePlaneMoveToNode : EntityAI
{
	private EntityBossDronePlane entityPlane;
	private PlayerController player;
	private GaussianMovement gaussian;
	private StageNodeAI node;
	private float minimumDistance = 5f;

	public EntityAIBossDronePlaneMoveToNode(EntityBossDronePlane _entityPlane, PlayerController _player, GaussianMovement _gaussian) : base(_entityPlane)
	{
		entityPlane = _entityPlane;
		player = _player;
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

	public float MinimumDistance
	{
		set
		{
			minimumDistance = value;
			// The floor keeps the arrival distance positive.
			if (minimumDistance < 0.01f)
				minimumDistance = 0.01f;
		}
		get
		{
			return minimumDistance;
		}
	}

	/// <summary>
	/// Each node's position goes to GaussianMovement, and the plane turns toward it over 3 s. The
	/// task then polls the distance each frame until it is within minimumDistance, following Choose
	/// through checkpoint nodes. It ends at the first node that is not a checkpoint, and node keeps
	/// that value afterwards.
	/// </summary>
	public override IEnumerator ExecuteAI()
	{
		if (player.IsDead)
			yield break;
		while (true)
		{
			gaussian.SetPosition(node.transform.position);
			entityPlane.Face(node.transform, 2f, 3f);
			float distance;
			do
			{
				distance = Vector3.Distance(entity.transform.position, node.transform.position);
				yield return null;
			}
			while (distance > minimumDistance);
			if (node.IsCheckpoint)
				node = node.Choose();
			else
				break;
		}
		yield break;
	}
}
