/*
 * Defines a small sphere enemy with 50 health. After a move to its node and an idle, it loops on
 * random picks between a bullet burst followed by idle, a homing launch and a reposition while its
 * health percent stays above 0. Set must supply the node and player before InitializeAI builds the
 * tasks from them. On death it stops its coroutines, plays a delayed death effect and awards a
 * weak-spot or normal score based on the last hit.
 */
using UnityEngine;
using System.Collections;
using TalteBex;
using System;

public class EntitySoldierSphere : EntityEnemy, IEntitySequence
{
    private const float DEAD_DELAY = 0.9f;

    /// <summary>
    /// Invoked by OnSequenceRestart when it is not null.
    /// </summary>
    public Action onSequenceRestart;
    [SerializeField] private GaussianMovement gaussian;
    [SerializeField] private Weapon weapon;
    [SerializeField] private ParticleSystem particleLaunch;

    private StageNodeAI node;
    private PlayerController player;
    private EntityAIIdle taskIdle;
    private EntityAIGaussianMove taskMove;
    private EntityAISphereShootBullet taskShootBullet;
    private EntityAISphereLaunchHoming taskLaunchHoming;
    private float idleFast;

    /// <summary>
    /// Handle for the facing coroutine, passed by ref to the Coroutine helper in Face and stopped
    /// on death.
    /// </summary>
    private Coroutine coFace;

    public override void OnEntitySpawn()
    {
        base.OnEntitySpawn();
        stat = DefaultEntityStat();
        ActiveCollider(true);
    }

    public override void OnEntityDead()
    {
        // Stops facing and every coroutine on this component before DelayDead starts, so the death
        // animation runs without tasks firing.
        if (coFace != null)
            StopCoroutine(coFace);
        weapon.ray.Hide();
        StopAllCoroutines();
        StartCoroutine(DelayDead());
        ActiveCollider(false);
        // The collider is already off here; a score is awarded only when there is a last hit and
        // hasScore is set.
        if (lastHit == null)
            return;
        if (!hasScore)
            return;
        if (lastHit.IsWeakSpot)
        {
            Singleton<GameplayManager>.Instance.gameplayStat.AddScore(GameScoreConstant.ScoreSoldierSphereWeakspot);
            Singleton<VRGameplayScoreEffect>.Instance.Show(player.transform, transform, GameScoreConstant.ScoreSoldierSphereWeakspot, true);
        }
        else
        {
            Singleton<GameplayManager>.Instance.gameplayStat.AddScore(GameScoreConstant.ScoreSoldierSphereNormal);
            Singleton<VRGameplayScoreEffect>.Instance.Show(player.transform, transform, GameScoreConstant.ScoreSoldierSphereNormal, false);
        }
    }

    public void Set(StageNodeAI _node, PlayerController _player)
    {
        node = _node;
        player = _player;
        transform.position = _node.transform.position;
    }

    public void SetAIValue(bool _hasScore, float _idleFast)
    {
        hasScore = _hasScore;
        idleFast = _idleFast;
    }

    /// <summary>
    /// 50 health; the second value is passed as 0.
    /// </summary>
    public override EntityStat DefaultEntityStat()
    {
        return new EntityStat(50f, 0f);
    }

    public override void InitializeAI()
    {
        base.InitializeAI();
        taskIdle = new EntityAIIdle(this);
        // The tasks capture node and player here, so Set must have run first.
        taskMove = new EntityAIGaussianMove(this, gaussian, node);
        taskShootBullet = new EntityAISphereShootBullet(this, player, weapon, weapon.audioClips[0], 0, 1);
        taskLaunchHoming = new EntityAISphereLaunchHoming(this, player, particleLaunch, audioClips[0], audioClips[1]);
        animator.SetTrigger("Close");
        Face(player.transform);
    }

    public override IEnumerator ExecuteTask()
    {
        // Fixed per run: a 1 s move wait, a 1 s charge, 1 s of rest after each burst, and 3 s
        // after each homing sphere dies.
        taskMove.MoveTime = 1f;
        taskShootBullet.ChargeTime = 1f;
        taskShootBullet.WaitTime = 1f;
        taskLaunchHoming.Delay = 3f;

        // first, move itself to node.
        yield return StartAI(taskMove);
        taskIdle.Swing = 0.2f;
        taskIdle.Second = 1.5f;
        yield return StartAI(taskIdle);

        // Health is rechecked only after each task finishes.
        while (stat.HealthPercent > 0f)
        {
            // The draw splits into 30% shoot then idle, 30% homing launch and 40% move.
            float rand = UnityEngine.Random.Range(0f, 1f);
            if (rand < 0.3f)
            {
                yield return StartAI(taskShootBullet);
                yield return StartAI(taskIdle);
            }
            else if (rand < 0.6f)
            {
                yield return StartAI(taskLaunchHoming);
            }
            else
            {
                yield return StartAI(taskMove);
            }
        }
        yield break;
    }

    /// <summary>
    /// Waits DEAD_DELAY (0.9 s) after the Dead trigger and sound, then spawns the death effect 0.8
    /// units above the body before the base dead handling.
    /// </summary>
    private IEnumerator DelayDead()
    {
        animator.SetTrigger("Dead");
        Singleton<AudioManager>.Instance.Play(audioClips[2], transform.position, GameAudioCategory.Normal);
        yield return new WaitForSeconds(DEAD_DELAY);
        Singleton<GameplayManager>.Instance.bulletTrail.EnemyDead(transform.position + Vector3.up * 0.8f);
        base.OnEntityDead();
    }

    public void Face(Transform _target)
    {
        Coroutine(ref coFace, FaceCoroutine(_target));
    }

    /// <summary>
    /// Runs until the target is destroyed or the coroutine is stopped; a lerp factor of deltaTime ×
    /// 2 closes about 3% of the remaining angle per frame at 60 fps.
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
    /// Forwards to the onSequenceRestart action when one is set.
    /// </summary>
    public void OnSequenceRestart()
    {
        if (onSequenceRestart != null)
            onSequenceRestart();
    }
}
