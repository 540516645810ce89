/*
 * A shielded robot enemy that moves through GaussianMovement and shoots bullet volleys. Set places
 * it on the node and syncs the movement component to that position. InitializeAI builds the tasks
 * from the node, player, weapon and shields, and starts a coroutine that keeps turning the robot
 * toward the player. ExecuteTask raises the shields, moves and idles, then loops random choices
 * while health stays above zero. Death has no delay: it stops the facing and other coroutines,
 * plays explosion and death effects and runs base death handling. It then awards a score if a last
 * hit is recorded and hasScore is set.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

public class EntitySoldierRobot : EntityEnemy, IEntitySequence
{
    private const float DEAD_DELAY = 0.9f;

    public System.Action onSequenceRestart;

    [SerializeField]
    private GaussianMovement gaussian;
    [SerializeField]
    private EntityEnergyShield[] shields = new EntityEnergyShield[2];
    [SerializeField]
    private Weapon weapon;

    private StageNodeAI node;
    private PlayerController player;

    private EntityAIIdle taskIdle;
    private EntityAIGaussianMove taskMove;
    private EntityAISphereShootBullet taskShootBullet;
    private EntityAIActiveShield taskActiveShield;
    private EntityAIDeployShield taskDeployShield;

    private float idleSlow;
    private float idleFast;

    /// <summary>
    /// Handle of the facing coroutine, which is stopped explicitly on death.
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
        if (coFace != null)
            StopCoroutine(coFace);
        weapon.ray.Hide();
        StopAllCoroutines();
        ActiveCollider(false);
        TalteBex.Singleton<GameplayManager>.Instance.bulletTrail.ExplosionMissile(transform.position + Vector3.up * 0.8f);
        TalteBex.Singleton<AudioManager>.Instance.Play(audioClips[1], transform.position, GameAudioCategory.Normal);
        TalteBex.Singleton<GameplayManager>.Instance.bulletTrail.EnemyDead(transform.position + Vector3.up * 0.8f);
        // Base death runs before scoring, so it happens even when no score is awarded.
        base.OnEntityDead();
        if (lastHit == null)
            return;
        if (!hasScore)
            return;
        if (lastHit.IsWeakSpot)
        {
            TalteBex.Singleton<GameplayManager>.Instance.gameplayStat.AddScore(GameScoreConstant.ScoreSoldierRobotWeakspot);
            TalteBex.Singleton<VRGameplayScoreEffect>.Instance.Show(player.transform, transform, GameScoreConstant.ScoreSoldierRobotWeakspot, true);
        }
        else
        {
            TalteBex.Singleton<GameplayManager>.Instance.gameplayStat.AddScore(GameScoreConstant.ScoreSoldierRobotNormal);
            TalteBex.Singleton<VRGameplayScoreEffect>.Instance.Show(player.transform, transform, GameScoreConstant.ScoreSoldierRobotNormal, false);
        }
    }

    public void Set(StageNodeAI _node, PlayerController _player)
    {
        node = _node;
        player = _player;
        transform.position = _node.transform.position;
        // Keeps the movement component's position in step with the placement above.
        gaussian.SetPosition(transform.position);
    }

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
        taskMove = new EntityAIGaussianMove(this, gaussian, node);
        taskShootBullet = new EntityAISphereShootBullet(this, player, weapon, weapon.audioClips[0], 0, 1);
        taskActiveShield = new EntityAIActiveShield(this, shields);
        taskDeployShield = new EntityAIDeployShield(this, shields, audioClips[0], 0);

        // keep turning to face the player.
        Face(player.transform);
    }

    public override IEnumerator ExecuteTask()
    {
        yield return StartAI(taskActiveShield);

        taskMove.MoveTime = 1.5f;
        yield return StartAI(taskMove);

        // These idle values stay in force for the loop, which reuses taskIdle after every volley.
        taskIdle.Swing = 0.2f;
        taskIdle.Second = 1.5f;
        yield return StartAI(taskIdle);

        while (stat.HealthPercent > 0f)
        {
            var rand = Random.Range(0f, 1f);
            // Odds for rand in 0..1: below 0.5 (50%), deploy a shield. From 0.5 up to 0.8 (30%),
            // fire a volley and then idle. For the remaining 20%, move.
            if (rand < 0.5f)
            {
                yield return StartAI(taskDeployShield);
            }
            else if (rand < 0.8f)
            {
                taskShootBullet.ChargeTime = 1f;
                taskShootBullet.Delay = Random.Range(0.1f, 0.2f);
                // The integer Random.Range excludes its upper end, so a volley has 3 or 4 rounds.
                taskShootBullet.Round = Random.Range(3, 5);
                yield return StartAI(taskShootBullet);
                yield return StartAI(taskIdle);
            }
            else
            {
                yield return StartAI(taskMove);
            }
        }
        yield break;
    }

    public void Face(Transform _target)
    {
        Coroutine(ref coFace, FaceCoroutine(_target));
    }

    private System.Collections.IEnumerator FaceCoroutine(Transform _target)
    {
        // Lerp factor per frame: at 60 fps it is 2/60 ≈ 0.033, so each frame closes about 3.3% of
        // the remaining turn. The robot eases toward the target instead of snapping.
        float faceSpeed = 2f;
        while (true)
        {
            // The loop ends once the target is gone, which also covers a destroyed Unity object.
            if (_target == null)
                yield break;
            var lookPosition = _target.position - transform.position;
            var lookRotation = Quaternion.LookRotation(lookPosition);
            transform.rotation = Quaternion.Lerp(transform.rotation, lookRotation, Time.deltaTime * faceSpeed);
            yield return null;
        }
    }

    public void OnSequenceRestart()
    {
        if (onSequenceRestart != null)
            onSequenceRestart.Invoke();
    }
}
