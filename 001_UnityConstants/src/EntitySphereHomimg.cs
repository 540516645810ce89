/*
 * A homing sphere is launched from one point to another over half a second, with its random spin
 * blended out, and then chases a target transform. Once it comes within half a unit, it explodes
 * and deals damage; if it is shot down first, it explodes without dealing damage. A time scale set
 * from outside multiplies the speed of both steps, and every explosion releases the target
 * tracker.
 */
using UnityEngine;
using System.Collections;

public class EntitySphereHomimg : EntityExplosion, IEntityTimeScaled, IEntityTargetable {

    /// <summary>
    /// Serves both as the launch duration in seconds and as the arrival distance in Move.
    /// </summary>
    const float LAUNCH_SPEED = .5f;
    const float MOVE_SPEED = 3.5f;
    const float EXPLODE_RADIUS = 2;

    private Coroutine coroutine = null;
    private VRGameplayTarget currentTarget;
    private float currentTimeScale = 1f;

    public override EntityStat DefaultEntityStat() {
        return new EntityStat(30, 0);
    }

    /// <summary>
    /// Stat is reset on every launch so a reused sphere starts at full health; any running flight,
    /// with its launch and move steps, is stopped first.
    /// </summary>
    public void Launch(Vector3 _from, Vector3 _to, Transform _target) {
        stat = DefaultEntityStat();
        transform.LookAt(_target.position, Vector3.up);
        if(coroutine != null) {
            StopAllCoroutines();
        }
        coroutine = StartCoroutine(Routine(_from, _to, _target));
    }

    private IEnumerator Routine(Vector3 _from, Vector3 _to, Transform _target) {
        yield return StartCoroutine(Launch(_from, _to));
        yield return StartCoroutine(Move(_to, _target));
    }
    private IEnumerator Launch(Vector3 _from, Vector3 _to) {
        float lerp = 0;
        Quaternion randomRotation = Random.rotation;
        transform.position = _from;
        animator.SetTrigger("Launch");
        while (lerp < 1) {
            // At time scale 1 the launch takes 0.5 s; at 0.5 it takes 1 s.
            lerp += (Time.deltaTime / LAUNCH_SPEED) * currentTimeScale;
            transform.position = Vector3.LerpUnclamped(_from, _to, lerp);
            transform.rotation = Quaternion.LerpUnclamped(randomRotation, Quaternion.identity, lerp);
            yield return null;
        }
        // LerpUnclamped can overshoot past 1 on the last frame, so the end pose is snapped
        // exactly.
        transform.position = _to;
        transform.rotation = Quaternion.identity;
    }
    private IEnumerator Move(Vector3 _from, Transform _target) {
        float speed = 0;
        PlaySound(audioClips[0], 0);
        while (Vector3.Distance(transform.position, _target.position) > LAUNCH_SPEED) {
            // 3.5 units per second, scaled by the current time scale.
            speed = Time.deltaTime * MOVE_SPEED * currentTimeScale;
            transform.position = Vector3.MoveTowards(transform.position, _target.position, speed);
            yield return null;
        }
        // Skips the explosion if the sphere already died, for example when DealDamage exploded it.
        if (IsDead == false) {
            Explode(true);
        }
    }

    public override void DealDamage(EntityBase _entity, Weapon _weapon, float _damageMultiplier) {
        base.DealDamage(_entity, _weapon, _damageMultiplier);
        if (IsDead) {
            if (coroutine != null) {
                StopAllCoroutines();
            }
            // Shot down by the player, so the explosion deals no damage.
            Explode(false);
        }
    }
    public override void Explode(bool _dealDamage) {
        radius = EXPLODE_RADIUS;
        // Sets health to 0, so the sphere counts as dead from this point on.
        stat.Health = 0;

        TalteBex.Singleton<AudioManager>.Instance.Play(audioClips[1], transform.position, GameAudioCategory.Explosion);
        TalteBex.Singleton<GameplayManager>.Instance.bulletTrail.ExplosionMissile(transform.position);
        Detarget();
        base.Explode(_dealDamage);
    }

    public void OnTimeScaleUpdate(float _timeScale) {
        currentTimeScale = _timeScale;
    }
    public void Target(VRGameplayTarget _target) {
        currentTarget = _target;
    }
    public void Detarget() {
        if(currentTarget != null) {
            currentTarget.Detrack();
        }
        currentTarget = null;
    }
}
