/*
 * An assault-rifle soldier run by a scripted task loop. Set stores the path node and the player,
 * places the soldier on the node and points its animation at the player's aim position.
 * InitializeAI hands those fields to the task constructors, so Set has to come first. SetAIValue
 * supplies the score flag, the two idle values and grenade mode. ExecuteTask plays an opening
 * sequence, then keeps choosing random task chains while health stays above zero. On death it runs
 * a delayed death sequence and, if a last hit is recorded and hasScore is set, awards one of four
 * scores chosen by weak-spot hit and grenade mode.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

public class EntitySoldierAssault : EntityEnemy, IEntitySequence
{
    /// <summary>
    /// Seconds between the start of the death animation and the final effect, sound and base death
    /// call.
    /// </summary>
    private const float DEAD_DELAY = 0.9f;

    public System.Action onSequenceRestart;

    [SerializeField]
    private Weapon weapon;
    [SerializeField]
    private EntityAnimationSoldier entityAnimation;
    [SerializeField]
    private Transform hand;

    private StageNodeAI node;
    private PlayerController player;

    private EntityAIIdle taskIdle;
    private EntityAIShootAssaultIdle taskIdleShoot;
    private EntityAIRunToNodePath taskMove;
    private EntityAIShootAssaultToPlayer taskShootToPlayer;
    private EntityAIMoveShoot taskMoveShoot;
    private EntityAIHideInBunker taskHide;
    private EntityAIThrowBombToPlayer taskThrowBombToPlayer;

    /// <summary>
    /// Grenade mode: it picks the ExecuteTask loop variant and which pair of score constants a kill
    /// awards.
    /// </summary>
    private bool throwBomb;
    /// <summary>
    /// idleSlow and idleFast are written into the idle tasks' Second and Swing properties before
    /// each idle step.
    /// </summary>
    private float idleSlow;
    private float idleFast;

    public override void OnEntitySpawn()
    {
        base.OnEntitySpawn();
        // Each spawn replaces the stat with the default after base spawn handling.
        stat = DefaultEntityStat();
        ActiveCollider(true);
    }

    public override void OnEntityDead()
    {
        weapon.ray.Hide();
        // Stops the AI and other coroutines first; DelayDead starts afterwards so that it is not
        // stopped with them.
        StopAllCoroutines();
        StartCoroutine(DelayDead());
        ActiveCollider(false);
        // With no recorded last hit, or with hasScore off, no score is given, but the delayed
        // death still runs.
        if (lastHit == null)
            return;
        if (!hasScore)
            return;
        if (lastHit.IsWeakSpot)
        {
            if (throwBomb)
            {
                TalteBex.Singleton<GameplayManager>.Instance.gameplayStat.AddScore(GameScoreConstant.ScoreSoldierAssaultRifleGrenadeWeakspot);
                TalteBex.Singleton<VRGameplayScoreEffect>.Instance.Show(player.transform, transform, GameScoreConstant.ScoreSoldierAssaultRifleGrenadeWeakspot, true);
            }
            else
            {
                TalteBex.Singleton<GameplayManager>.Instance.gameplayStat.AddScore(GameScoreConstant.ScoreSoldierAssaultRifleWeakspot);
                TalteBex.Singleton<VRGameplayScoreEffect>.Instance.Show(player.transform, transform, GameScoreConstant.ScoreSoldierAssaultRifleWeakspot, true);
            }
        }
        else
        {
            if (throwBomb)
            {
                TalteBex.Singleton<GameplayManager>.Instance.gameplayStat.AddScore(GameScoreConstant.ScoreSoldierAssaultRifleGrenadeNormal);
                TalteBex.Singleton<VRGameplayScoreEffect>.Instance.Show(player.transform, transform, GameScoreConstant.ScoreSoldierAssaultRifleGrenadeNormal, false);
            }
            else
            {
                TalteBex.Singleton<GameplayManager>.Instance.gameplayStat.AddScore(GameScoreConstant.ScoreSoldierAssaultRifleNormal);
                TalteBex.Singleton<VRGameplayScoreEffect>.Instance.Show(player.transform, transform, GameScoreConstant.ScoreSoldierAssaultRifleNormal, false);
            }
        }
    }

    public void Set(StageNodeAI _node, PlayerController _player)
    {
        node = _node;
        player = _player;
        transform.position = _node.transform.position;
        entityAnimation.SetTarget(player.aimPosition);
    }

    public void SetAIValue(bool _hasScore, float _idleSlow, float _idleFast, bool _throwBomb)
    {
        this.hasScore = _hasScore;
        this.throwBomb = _throwBomb;
        this.idleSlow = _idleSlow;
        this.idleFast = _idleFast;
    }

    public override EntityStat DefaultEntityStat()
    {
        return new EntityStat(30f, 0f);
    }

    public override void InitializeAI()
    {
        base.InitializeAI();
        taskIdle = new EntityAIIdle(this);
        // Built with 0; ExecuteTask overwrites its Second with idleSlow before the first task
        // starts.
        taskIdleShoot = new EntityAIShootAssaultIdle(this, entityAnimation, weapon, player, 0f);
        taskMove = new EntityAIRunToNodePath(this, entityAnimation, node, player);
        taskShootToPlayer = new EntityAIShootAssaultToPlayer(this, entityAnimation, weapon, player);
        // Shares the taskMove and taskIdleShoot instances rather than building new ones, so
        // settings written to them apply here too.
        taskMoveShoot = new EntityAIMoveShoot(this, taskMove, taskIdleShoot);
        taskHide = new EntityAIHideInBunker(this, entityAnimation, 1.5f, 0.5f);
        taskThrowBombToPlayer = new EntityAIThrowBombToPlayer(this, player, hand, entityAnimation);
    }

    public override IEnumerator ExecuteTask()
    {
        // Default rule, first task to execute.
        taskIdle.Swing = idleFast;
        taskIdleShoot.Second = idleSlow;

        // Float Random.Range includes both ends. Values above 0.5 pick a plain run and the rest
        // pick a run while shooting, so the odds are about even.
        if (Random.Range(0f, 1f) > 0.5f)
            yield return StartAI(taskMove);
        else
            yield return StartAI(taskMoveShoot);

        taskIdle.Second = idleFast;
        yield return StartAI(taskIdle);
        // Hiding reuses the node that the move task holds after its run.
        taskHide.Node = taskMove.Node;
        yield return StartAI(taskHide);
        yield return StartAI(taskShootToPlayer);

        // Grenade loop odds for rand in 0..1: below 0.3 (30%), idle, hide and shoot. From 0.3 up
        // to 0.55 (25%), idle, throw a grenade, idle briefly, then shoot from idle. For the
        // remaining 45%, idle briefly, make a random move, then shoot from idle.
        if (throwBomb)
        {
            // Health is only rechecked after a whole chain of tasks finishes.
            while (stat.HealthPercent > 0f)
            {
                var rand = Random.Range(0f, 1f);
                if (rand < 0.3f)
                {
                    taskIdle.Second = idleSlow;
                    yield return StartAI(taskIdle);

                    taskHide.Node = taskMove.Node;
                    yield return StartAI(taskHide);

                    yield return StartAI(taskShootToPlayer);
                }
                else if (rand < 0.55f)
                {
                    taskIdle.Second = idleSlow;
                    yield return StartAI(taskIdle);

                    yield return StartAI(taskThrowBombToPlayer);
                    taskIdle.Second = idleFast;
                    yield return StartAI(taskIdle);

                    yield return StartAI(taskIdleShoot);
                }
                else
                {
                    taskIdle.Second = idleFast;
                    yield return StartAI(taskIdle);

                    if (Random.Range(0f, 1f) > 0.5f)
                        yield return StartAI(taskMove);
                    else
                        yield return StartAI(taskMoveShoot);

                    yield return StartAI(taskIdleShoot);
                }
            }
        }
        else
        {
            // Without grenades: below 0.6 (60%), hide and shoot; otherwise (40%), reposition and
            // then shoot from idle.
            while (stat.HealthPercent > 0f)
            {
                var rand = Random.Range(0f, 1f);
                if (rand < 0.6f)
                {
                    taskIdle.Second = idleSlow;
                    yield return StartAI(taskIdle);

                    taskHide.Node = taskMove.Node;
                    yield return StartAI(taskHide);

                    yield return StartAI(taskShootToPlayer);
                }
                else
                {
                    taskIdle.Second = idleFast;
                    yield return StartAI(taskIdle);

                    if (Random.Range(0f, 1f) > 0.5f)
                        yield return StartAI(taskMove);
                    else
                        yield return StartAI(taskMoveShoot);

                    yield return StartAI(taskIdleShoot);
                }
            }
        }
    }

    public override void OnEntityDamage(float _damage)
    {
        entityAnimation.Hit();
        base.OnEntityDamage(_damage);
    }

    private IEnumerator DelayDead()
    {
        entityAnimation.Dead();
        // The integer Random.Range excludes 3, so one of clips 0 to 2 plays now. Clip 3 is the
        // closing sound, so four clips are required.
        TalteBex.Singleton<AudioManager>.Instance.Play(audioClips[Random.Range(0, 3)], transform.position, GameAudioCategory.Normal);
        yield return new WaitForSeconds(DEAD_DELAY);
        // The effect spawns 0.8 units above the transform's position.
        TalteBex.Singleton<GameplayManager>.Instance.bulletTrail.EnemyDead(transform.position + Vector3.up * 0.8f);
        TalteBex.Singleton<AudioManager>.Instance.Play(audioClips[3], transform.position, GameAudioCategory.Normal);
        // Calls the base handler, not this override, so scoring and the coroutine stop do not
        // repeat.
        base.OnEntityDead();
    }

    public void OnSequenceRestart()
    {
        if (onSequenceRestart != null)
            onSequenceRestart.Invoke();
    }
}
