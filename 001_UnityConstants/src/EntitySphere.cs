/*
 * Defines a boss sphere with 800 health whose AI runs in three health phases and ends in an
 * explosion. Above 80% health it moves and fires bullet bursts. Above 40% it fires three bursts,
 * then moves to the center node for a laser sweep. Above 0 it also mixes in homing launches. Set
 * places the body and its gaussian target, SetAIValue supplies the center node, beam anchors and
 * trail, and InitializeAI then builds every task from them. Damage refreshes a health particle,
 * and time-scale updates drive the animator speed.
 */
using System;
using System.Collections;
using UnityEngine;
using TalteBex;

public class EntitySphere : EntityEnemy, IEntitySequence, IEntityTimeScaled
{
    public Action onSequenceRestart;
    [SerializeField] private ParticleHealthEffect healthParticle;
    [SerializeField] private GaussianMovement gaussian;
    [SerializeField] private Weapon weaponLaserLaserBeam;
    [SerializeField] private Weapon weaponLaserBullet;
    [SerializeField] private LayerMask weaponMaskLaserBeam;
    [SerializeField] private ParticleSystem particleLaunch;
    
    private StageNodeAI node;
    private StageNodeAI nodeCenter;
    private Transform[] beamPos;
    private PlayerController player;
    private BulletTimeManager bulletTime;
    private UnityEngine.ParticleSystem laserBeamTrail;
    private EntitySphereHomimg homing;
    private EntityAIGaussianMove taskMove;
    private EntityAISphereMoveToNode taskMoveNode;
    private EntityAISphereShootBullet taskShootBullet;
    private EntityAISphereShootLaserBeam taskShootLaserBeam;
    private EntityAISphereLaunchHoming taskLaunchHoming;
    private EntityAISphereExplode taskExplosion;

    private Coroutine coFace;
    private float currentTimeScale = 1f;

    public override void OnEntitySpawn()
    {
        base.OnEntitySpawn();
        stat = DefaultEntityStat();
        // Facing needs the player, so Set must run before spawn.
        Face(player.transform);
    }

    /// <summary>
    /// Set first position.
    /// </summary>
    public void Set(StageNodeAI _node, PlayerController _player)
    {
        node = _node;
        player = _player;
        transform.position = _node.transform.position;
        // The gaussian target is set to the placed position.
        gaussian.SetPosition(transform.position);
    }

    public override EntityStat DefaultEntityStat()
    {
        return new EntityStat(800f, 0f);
    }

    public void SetAIValue(StageNodeAI _nodeCenter, Transform[] _beamPos, BulletTimeManager _bulletTime, ParticleSystem _laserBeamTrail)
    {
        nodeCenter = _nodeCenter;
        beamPos = _beamPos;
        bulletTime = _bulletTime;
        laserBeamTrail = _laserBeamTrail;
    }

    public override void InitializeAI()
    {
        base.InitializeAI();
        taskMove = new EntityAIGaussianMove(this, gaussian, node);
        // The move-to-node task checks taskMove's node, so taskMove must be built first.
        taskMoveNode = new EntityAISphereMoveToNode(this, taskMove, gaussian, nodeCenter, player.transform, 3f);
        taskShootBullet = new EntityAISphereShootBullet(this, player, weaponLaserBullet, weaponLaserBullet.audioClips[0], 0, 1);
        // The laser task takes its start and end anchors from the beamPos array given to
        // SetAIValue.
        taskShootLaserBeam = new EntityAISphereShootLaserBeam(this, player, weaponLaserLaserBeam, laserBeamTrail, weaponMaskLaserBeam, beamPos);
        taskLaunchHoming = new EntityAISphereLaunchHoming(this, player, particleLaunch, audioClips[4], audioClips[5]);
        taskExplosion = new EntityAISphereExplode(this, gaussian);
    }

    /// <summary>
    /// Notifies the damage listener, applies the damage, then shows the new health percent on the
    /// particle effect.
    /// </summary>
    public override void OnEntityDamage(float _damage)
    {
        if (onDamage != null)
            onDamage();
        Damage(_damage);
        healthParticle.SetHealth(stat.HealthPercent);
    }

    public override void OnEntityDead()
    {
        if (coFace != null)
            StopCoroutine(coFace);
        // Disabling the gaussian component halts its updates. The score is always the boss value,
        // with no weak-spot case.
        gaussian.enabled = false;
        Singleton<GameplayManager>.Instance.gameplayStat.AddScore(GameScoreConstant.ScoreBossSphere);
        Singleton<VRGameplayScoreEffect>.Instance.Show(player.transform, transform, GameScoreConstant.ScoreBossSphere, false);
        base.OnEntityDead();
    }

    public override IEnumerator ExecuteTask()
    {
        // The count is shared by the second and third phases, so a count carried over decides when
        // the first laser of the last phase comes.
        int behaviorCount = 0;
        taskMove.MoveTime = 1f;
        // move to center position first.
        yield return StartAI(taskMove);
        taskMove.MoveTime = 3f;
        taskMoveNode.MoveTime = 3f;
        taskShootBullet.ChargeTime = 1.5f;
        taskShootLaserBeam.ChargeTime = 3f;

        // move to random node and shoot.
        if (stat.HealthPercent > 8f / 10f)
        {
            // One move-and-burst runs here, and the loop repeats it while health stays above 80%.
            // Random.Range with ints excludes the max, so bursts fire 3 or 4 rounds.
            yield return StartAI(taskMove);
            taskShootBullet.Round = UnityEngine.Random.Range(3, 5);
            yield return StartAI(taskShootBullet);
        }
        while (stat.HealthPercent > 8f / 10f)
        {
            yield return StartAI(taskMove);
            taskShootBullet.Round = UnityEngine.Random.Range(3, 5);
            yield return StartAI(taskShootBullet);
        }

        // move to node and laser beam.
        taskMove.MoveTime = 1.5f;
        taskMoveNode.MoveTime = 1.5f;
        taskShootBullet.ChargeTime = 1.5f;
        // Phase two opens with a center-node laser sweep if health is still above 40%.
        if (stat.HealthPercent > 4f / 10f)
        {
            yield return StartAI(taskMoveNode);
            yield return StartAI(taskShootLaserBeam);
        }
        while (stat.HealthPercent > 4f / 10f)
        {
            // Three move-and-burst actions, then a node move with a laser sweep and a reset:
            // counts 0, 1 and 2 shoot, and the fourth action lasers.
            if (behaviorCount < 3)
            {
                behaviorCount++;
                yield return StartAI(taskMove);
                taskShootBullet.Round = UnityEngine.Random.Range(3, 5);
                yield return StartAI(taskShootBullet);
            }
            else
            {
                behaviorCount = 0;
                yield return StartAI(taskMoveNode);
                yield return StartAI(taskShootLaserBeam);
            }
        }

        // Phase three opens with a move and a homing launch.
        if (stat.HealthPercent > 0f)
        {
            yield return StartAI(taskMove);
            yield return StartAI(taskLaunchHoming);
        }
        while (stat.HealthPercent > 0f)
        {
            if (behaviorCount < 3)
            {
                behaviorCount++;
                // 65% move then burst, 35% move then homing launch, for three actions before each
                // laser sweep.
                if (UnityEngine.Random.Range(0f, 1f) < 0.65f)
                {
                    yield return StartAI(taskMove);
                    taskShootBullet.Round = UnityEngine.Random.Range(3, 5);
                    yield return StartAI(taskShootBullet);
                }
                else
                {
                    yield return StartAI(taskMove);
                    yield return StartAI(taskLaunchHoming);
                }
            }
            else
            {
                behaviorCount = 0;
                yield return StartAI(taskMoveNode);
                yield return StartAI(taskShootLaserBeam);
            }
        }
        // At 0 health the explosion task runs, and its end calls OnEntityDead, which awards the
        // score.
        yield return StartAI(taskExplosion);
        yield break;
    }

    /// <summary>
    /// Face the enemy to target.
    /// </summary>
    public void Face(Transform _target)
    {
        Coroutine(ref coFace, FaceCoroutine(_target));
    }

    /// <summary>
    /// Turns toward the target until it is destroyed or the coroutine is stopped, at a lerp rate of
    /// deltaTime × 2.
    /// </summary>
    private IEnumerator FaceCoroutine(Transform _target)
    {
        float faceSpeed = 2f;
        while (true)
        {
            if (_target == null)
                yield break;
            Vector3 lookPosition = _target.position - transform.position;
            Quaternion lookRotation = Quaternion.LookRotation(lookPosition);
            transform.rotation = Quaternion.Lerp(transform.rotation, lookRotation, Time.deltaTime * faceSpeed);
            yield return null;
        }
    }

    /// <summary>
    /// Only the animator speed follows this value.
    /// </summary>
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
