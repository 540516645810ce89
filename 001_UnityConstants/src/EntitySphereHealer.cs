/*
 * A healer sphere enemy flies to a move-in point, beams health into a target creature, then flies
 * toward a move-out point and despawns. ExecuteTask runs these steps in order, as two tasks that
 * share one GaussianMovement, and that component drives the actual position. Set must run before
 * InitializeAI, because the healing task takes the target entity when it is built there. If the
 * sphere dies, it damages the target it was healing, stops any beam still running, and spawns
 * explosions at both positions.
 */
using UnityEngine;
using System.Collections;

public class EntitySphereHealer : EntityEnemy, IEntitySequence {

    public System.Action onSequenceRestart;

    [SerializeField]
    private GaussianMovement gaussian;
    [SerializeField]
    private Weapon weaponHeal;

    private EntityAISphereShootHealingBeam taskHealing;
    private EntityAISphereHealerMoveGaussian taskMove;
    private EntityCreature targetEntity;
    private ParticleSystem laserBeamTrail;
    private Vector3 moveInPosition;
    private Vector3 moveOutPosition;
    private float healAmount;
    private float healTime;
    private float damageOnDestroy;
    private Coroutine coFace = null;

    public override void OnEntitySpawn() {
        base.OnEntitySpawn();
        // Restores the default stat on every spawn, so a reused sphere does not keep the health it
        // had at its last death.
        stat = DefaultEntityStat();
    }
    public override EntityStat DefaultEntityStat()
    {
        return new EntityStat(140, 0);
    }

    public void Set(EntityCreature _targetEntity, ParticleSystem _laserBeamTrail, Vector3 _spawnPosition, Vector3 _moveInPosition, Vector3 _moveOutPosition, float _healAmount, float _healTime, float _damageOnDestroy) {
        targetEntity = _targetEntity;
        laserBeamTrail = _laserBeamTrail;
        transform.position = _spawnPosition;
        // The gaussian target is placed at the spawn point, so the sphere holds still there until
        // the move task gives it the move-in point.
        gaussian.SetPosition(_spawnPosition);
        moveInPosition = _moveInPosition;
        moveOutPosition = _moveOutPosition;
        healAmount = _healAmount;
        healTime = _healTime;
        damageOnDestroy = _damageOnDestroy;
    }

    public override void OnEntityDead() {
        // Killing the healer hurts its target by damageOnDestroy, so shooting it down costs the
        // healed creature health.
        targetEntity.OnEntityDamage(damageOnDestroy);
        StopAI();
        StopTask();
        // Channels 1 and 2 are the ones the beam starts in the healing task, 2 with its loop;
        // stopping them here cuts those sounds if the sphere dies while beaming.
        StopSound(1);
        StopSound(2);
        laserBeamTrail.Stop();
        weaponHeal.muzzle.Stop();
        weaponHeal.ray.Hide();

        // Critical effect!
        TalteBex.Singleton<GameplayManager>.Instance.bulletTrail.ExplosionMissile(transform.position);
        // A second explosion is shown on the target, so the player sees the damage land.
        TalteBex.Singleton<GameplayManager>.Instance.bulletTrail.ExplosionMissile(targetEntity.transform.position);

        // Play sound!
        TalteBex.Singleton<AudioManager>.Instance.Play(audioClips[3], transform.position, GameAudioCategory.Explosion);

        base.OnEntityDead();
    }

    public override void InitializeAI() {
        base.InitializeAI();
        // Both tasks keep the references given here, so later calls to Set do not reach them.
        taskHealing = new EntityAISphereShootHealingBeam(this, targetEntity, weaponHeal, laserBeamTrail);
        taskMove = new EntityAISphereHealerMoveGaussian(this, gaussian);
    }

    public override IEnumerator ExecuteTask() {
        yield return null;
        // The sphere counts as arrived once it is within 5 units of the move-in point.
        taskMove.MinimumDistance = 5;
        taskMove.MovePosition = moveInPosition;
        yield return StartAI(taskMove);
        taskHealing.ChargeTime = 3.0f;
        taskHealing.HealingTime = healTime;
        taskHealing.HealAmount = healAmount;
        taskHealing.Delay = 1.0f;
        yield return StartAI(taskHealing);
        // On the way out, arrival is counted within 100 units, so the task ends well before the
        // far point is reached and Despawn follows.
        taskMove.MinimumDistance = 100;
        taskMove.MovePosition = moveOutPosition;
        yield return StartAI(taskMove);
        Despawn();
    }

    public void Face(Transform _target, float _speed = 2, float _second = 1) {
        // The rotation runs in a coroutine held in coFace.
        Coroutine(ref coFace, FaceCoroutine(_target, _speed, _second));
    }

    /// <summary>
    /// Each frame turns the sphere a fraction speed * deltaTime toward the target, for _second
    /// seconds. For example, speed 6 at 60 fps moves a tenth of the remaining angle per frame. It
    /// stops early if the target is gone.
    /// </summary>
    private IEnumerator FaceCoroutine(Transform _target, float _speed, float _second) {
        float second = _second;
        while (second > 0) {
            if(_target == null) {
                yield break;
            }
            second -= Time.deltaTime;
            Vector3 lookPosition = _target.position - transform.position;
            Quaternion lookRotation = Quaternion.LookRotation(lookPosition);
            transform.rotation = Quaternion.Lerp(transform.rotation, lookRotation, _speed * Time.deltaTime);
            yield return null;
        }
    }

    public void OnSequenceRestart()
    {
        // Calls onSequenceRestart only when a handler is subscribed.
        if (onSequenceRestart != null)
            onSequenceRestart();
    }
}

/// <summary>
/// The move task only sets the gaussian target, then waits each frame until the entity is close
/// enough.
/// </summary>
public class EntityAISphereHealerMoveGaussian : EntityAI {

    private GaussianMovement gaussian;
    private Vector3 movePosition;
    private float minimumDistance = 1;

    public EntityAISphereHealerMoveGaussian(EntityEnemy _entity, GaussianMovement _gaussian) : base(_entity) {
        entity = _entity;
        gaussian = _gaussian;
    }

    public Vector3 MovePosition {
        get {
            return movePosition;
        }
        set {
            movePosition = value;
        }
    }
    public float MinimumDistance {
        get {
            return minimumDistance;
        }
        set {
            minimumDistance = value;
            // Held at 0.01 or more, so the loop can still end once the sphere settles on the
            // point.
            if (minimumDistance < 0.01f)
                minimumDistance = 0.01f;
        }
    }

    public override IEnumerator ExecuteAI() {
        gaussian.SetPosition(MovePosition);
        float distance;
        do {
            // Distance is measured before the yield, so the task ends one frame after the sphere
            // comes within range.
            distance = Vector3.Distance(entity.transform.position, MovePosition);
            yield return null;
        } while (distance > minimumDistance);
    }
}

/// <summary>
/// Runs a heal in three steps: a charge while the sphere turns to face the target, a beam that
/// heals over HealingTime, and a wait of Delay seconds. The setters below clamp negative values to
/// 0.
/// </summary>
public class EntityAISphereShootHealingBeam : EntityAI {

    private EntityCreature entityTarget;
    private EntitySphereHealer entityHealer;
    private Weapon weapon;
    private ParticleSystem particle;

    private float chargeTime = 3.0f;
    private float delay = 1.0f;
    private float healingTime = 1.0f;
    private float healAmount = 1.0f;

    public EntityAISphereShootHealingBeam(EntitySphereHealer _entityHealer, EntityCreature _entityTarget, Weapon _weapon, ParticleSystem _particle) : base(_entityHealer) {
        entityHealer = _entityHealer;
        entityTarget = _entityTarget;
        weapon = _weapon;
        particle = _particle;
    }
    public float ChargeTime {
        get {
            return chargeTime;
        }
        set {
            chargeTime = value;
            if (chargeTime < 0)
                chargeTime = 0;
        }
    }
    public float Delay {
        get {
            return delay;
        }
        set {
            delay = value;
            if (delay < 0)
                delay = 0;
        }
    }
    public float HealingTime {
        get {
            return healingTime;
        }
        set {
            healingTime = value;
            if (healingTime < 0)
                healingTime = 0;
        }
    }
    public float HealAmount {
        get {
            return healAmount;
        }
        set {
            healAmount = value;
            if (healAmount < 0)
                healAmount = 0;
        }
    }

    public override IEnumerator ExecuteAI() {
        // Charging...
        entityHealer.PlaySound(entityHealer.audioClips[0], 0);
        weapon.muzzle.Play();
        // The turn lasts as long as the charge, at speed chargeTime * 2.
        entityHealer.Face(entityTarget.transform, chargeTime * 2, chargeTime);
        yield return new WaitForSeconds(chargeTime);
        float lerp = 0;
        float length = 0;
        // Channel 2 carries the beam loop that StopSound(2) ends after the beam, or OnEntityDead
        // ends if the sphere dies first.
        entityHealer.PlaySound(entityHealer.audioClips[4], 1);
        entityHealer.PlaySound(entityHealer.audioClips[1], 2);
        particle.Play();
        while (lerp < 1) {
            // lerp reaches 1 after healingTime seconds, whatever the frame rate.
            lerp += Time.deltaTime / healingTime;

            // Moving!
            length = Vector3.Distance(entityHealer.transform.position, entityTarget.transform.position);
            weapon.ray.ForceShow();
            weapon.front.LookAt(entityTarget.transform);
            weapon.ray.SetLength(length);
            // The particle sits at the tip of the ray, where the beam meets the target.
            particle.transform.position = weapon.front.transform.position + weapon.front.forward * length;
            // Negative damage heals. For example, healAmount 30 over healingTime 2 heals 15 per
            // second, about 0.25 per frame at 60 fps, and 30 in all.
            entityTarget.OnEntityDamage(-(healAmount / healingTime) * Time.deltaTime);

            // Yield...
            yield return null;
        }
        entityHealer.PlaySound(entityHealer.audioClips[2], 0);
        entityHealer.StopSound(2);
        particle.Stop();
        weapon.muzzle.Stop();
        weapon.ray.Hide();
        yield return new WaitForSeconds(delay);
    }
}
