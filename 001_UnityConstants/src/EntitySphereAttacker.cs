/*
 * Defines a small attacker sphere with 50 health. It spawns at one point, flies to an assigned
 * position, rests, then repeats bursts of 3 or 4 shots with random 0.1–0.2 s spacing, each
 * followed by an idle, while its health stays above 0. Set must provide the player and positions
 * before InitializeAI builds the move, shoot and idle tasks. Death sets off a missile explosion
 * and sound before the base dead handling.
 */
using UnityEngine;
using System.Collections;
using TalteBex;
using System;

public class EntitySphereAttacker : EntityEnemy, IEntitySequence
{
    public Action onSequenceRestart;
    [SerializeField] private GaussianMovement gaussian;
    [SerializeField] private Weapon weaponBullet;

    private EntityAISphereAttackerMoveGaussian taskMove;
    private EntityAISphereAttackerShootBullet taskShoot;
    private EntityAIIdle taskIdle;

    private PlayerController player;
    private Vector3 movePosition;

    private Coroutine coFace;

    public override void OnEntitySpawn()
    {
        base.OnEntitySpawn();
        stat = DefaultEntityStat();
    }

    public override EntityStat DefaultEntityStat()
    {
        return new EntityStat(50f, 0f);
    }

    public void Set(PlayerController _player, Vector3 _spawnPosition, Vector3 _movePosition)
    {
        player = _player;
        transform.position = _spawnPosition;
        // The spawn point goes to the gaussian movement as well as the transform.
        gaussian.SetPosition(_spawnPosition);
        movePosition = _movePosition;
    }

    public override void OnEntityDead()
    {
        Singleton<GameplayManager>.Instance.bulletTrail.ExplosionMissile(transform.position);
        Singleton<AudioManager>.Instance.Play(audioClips[1], transform.position, GameAudioCategory.Explosion);
        base.OnEntityDead();
    }

    public override void InitializeAI()
    {
        base.InitializeAI();
        taskMove = new EntityAISphereAttackerMoveGaussian(this, player, gaussian);
        taskShoot = new EntityAISphereAttackerShootBullet(this, player, weaponBullet);
        taskIdle = new EntityAIIdle(this);
    }

    public override IEnumerator ExecuteTask()
    {
        // One frame passes before the first task starts.
        yield return null;

        // move ai
        taskMove.MinimumDistance = 1f;
        // The position comes from Set, and the move ends once the body is within 1 unit of it.
        taskMove.MovePosition = movePosition;
        yield return StartAI(taskMove);

        // idle ai after move.
        taskIdle.Swing = 2f;
        taskIdle.Second = 5f;
        yield return StartAI(taskIdle);

        // Checks raw health rather than percent, and only between tasks.
        while (stat.Health > 0f)
        {
            // shoot
            taskShoot.Round = UnityEngine.Random.Range(3, 5);
            // Round is 3 or 4 because the int max is exclusive; the shot spacing is drawn anew for
            // each burst.
            taskShoot.ChargeTime = 1f;
            taskShoot.Delay = UnityEngine.Random.Range(0.1f, 0.2f);
            yield return StartAI(taskShoot);
            // idle after shoot.
            taskIdle.Swing = 3f;
            taskIdle.Second = 5f;
            yield return StartAI(taskIdle);
        }

        yield break;
    }

    /// <summary>
    /// Turns toward the target for _second seconds at a lerp rate of _speed × deltaTime; the handle
    /// goes by ref to the Coroutine helper.
    /// </summary>
    public void Face(Transform _target, float _speed = 2f, float _second = 1f)
    {
        Coroutine(ref coFace, FaceCoroutine(_target, _speed, _second));
    }

    private IEnumerator FaceCoroutine(Transform _target, float _speed, float _second)
    {
        // face enemy to player in the second time.
        float second = _second;
        // With _speed 2 at 60 fps, each frame closes about 3% of the remaining angle, for about 60
        // frames.
        while (second > 0f)
        {
            if (_target == null)
                yield break;
            second -= Time.deltaTime;
            Vector3 lookPosition = _target.position - transform.position;
            Quaternion lookRotation = Quaternion.LookRotation(lookPosition);
            transform.rotation = Quaternion.Lerp(transform.rotation, lookRotation, _speed * Time.deltaTime);
            yield return null;
        }
        yield break;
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
