/*
 * A sniper soldier run by a scripted task loop. Set stores the node and the player, places the
 * soldier on the node and points its animation at the player's aim position. InitializeAI passes
 * those fields into its task constructors, so Set has to come first. ExecuteTask runs the move
 * task, idles and takes a shot, then loops random task chains while health stays above zero. Death
 * stops the soldier's coroutines and plays a delayed death sequence before base death handling. It
 * awards a weak-spot or normal score when a last hit is recorded and hasScore is set.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

public class EntitySoldierSniper : EntityEnemy, IEntitySequence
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

    private StageNodeAI node;
    private PlayerController player;

    private EntityAIIdle taskIdle;
    private EntityAIRunToNodePath taskMove;
    private EntityAIShootSniperToPlayer taskShootToPlayer;
    private EntityAIHideInBunker taskHide;

    private float idleSlow;
    private float idleFast;

    public override void OnEntitySpawn()
    {
        base.OnEntitySpawn();
        stat = DefaultEntityStat();
        ActiveCollider(true);
    }

    public override void OnEntityDead()
    {
        weapon.ray.Hide();
        // AI coroutines stop before DelayDead starts, so the death sequence survives the stop.
        StopAllCoroutines();
        StartCoroutine(DelayDead());
        ActiveCollider(false);
        // With no recorded last hit, or with hasScore off, no score is given; the delayed death
        // still runs.
        if (lastHit == null)
            return;
        if (!hasScore)
            return;
        if (lastHit.IsWeakSpot)
        {
            TalteBex.Singleton<GameplayManager>.Instance.gameplayStat.AddScore(GameScoreConstant.ScoreSoldierSniperRifleWeakspot);
            TalteBex.Singleton<VRGameplayScoreEffect>.Instance.Show(player.transform, transform, GameScoreConstant.ScoreSoldierSniperRifleWeakspot, true);
        }
        else
        {
            TalteBex.Singleton<GameplayManager>.Instance.gameplayStat.AddScore(GameScoreConstant.ScoreSoldierSniperRifleNormal);
            TalteBex.Singleton<VRGameplayScoreEffect>.Instance.Show(player.transform, transform, GameScoreConstant.ScoreSoldierSniperRifleNormal, false);
        }
    }

    public void Set(StageNodeAI _node, PlayerController _player)
    {
        node = _node;
        player = _player;
        transform.position = _node.transform.position;
        entityAnimation.SetTarget(player.aimPosition);
    }

    /// <summary>
    /// These values are written into taskIdle's Second and Swing during ExecuteTask.
    /// </summary>
    public void SetAIValue(bool _hasScore, float _idleSlow, float _idleFast)
    {
        this.hasScore = _hasScore;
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
        taskMove = new EntityAIRunToNodePath(this, entityAnimation, node, player);
        taskShootToPlayer = new EntityAIShootSniperToPlayer(this, entityAnimation, weapon, player);
        taskHide = new EntityAIHideInBunker(this, entityAnimation, 1.5f, 0.5f);
    }

    public override IEnumerator ExecuteTask()
    {
        // Default rule, first task to execute.
        taskIdle.Swing = idleFast;
        yield return StartAI(taskMove);
        taskIdle.Second = idleFast;
        yield return StartAI(taskIdle);
        yield return StartAI(taskShootToPlayer);
        // Health is only rechecked after each whole chain of tasks.
        while (stat.HealthPercent > 0f)
        {
            var rand = Random.Range(0f, 1f);
            // Below 0.6 (60%), the soldier idles slowly, hides on the node taskMove holds and
            // shoots; otherwise (40%), it idles briefly and runs the move task again.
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
                yield return StartAI(taskMove);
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
        // The integer Random.Range excludes 3, so one of clips 0 to 2 plays. Clip 3 closes the
        // sequence, so four clips are needed.
        TalteBex.Singleton<AudioManager>.Instance.Play(audioClips[Random.Range(0, 3)], transform.position, GameAudioCategory.Normal);
        yield return new WaitForSeconds(DEAD_DELAY);
        TalteBex.Singleton<GameplayManager>.Instance.bulletTrail.EnemyDead(transform.position + Vector3.up * 0.8f);
        TalteBex.Singleton<AudioManager>.Instance.Play(audioClips[3], transform.position, GameAudioCategory.Normal);
        // Calls the base handler directly so that this override's scoring and coroutine stop are
        // not repeated.
        base.OnEntityDead();
    }

    public void OnSequenceRestart()
    {
        if (onSequenceRestart != null)
            onSequenceRestart.Invoke();
    }
}
