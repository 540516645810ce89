/*
 * A homing missile that turns toward a target every frame, with a turn rate that builds up over
 * its flight. It explodes with damage once within 2 units and without damage when shot down. Both
 * speed and turning follow the time scale set through OnTimeScaleUpdate.
 */
using System.Collections;
using UnityEngine;

public class EntityMissileRocket : EntityExplosion, IEntityTimeScaled, IEntityTargetable
{
    private const float EXPLODE_RADIUS = 5f;
    private const float MAX_DEGREE = 45f;
    private const float MAX_DEGREE_RAND = 15f;
    private const float SPEED = 12f;
    private const float SPEED_RAND = 4f;

    private Coroutine coroutine;
    private Quaternion targetLook;
    private float speed;
    private float delay;
    private float distance;
    private VRGameplayTarget currentTarget;
    private float currentTimeScale = 1f;

    public void Launch(Vector3 _position, Quaternion _rotation, Transform _target)
    {
        stat = DefaultEntityStat();
        transform.position = _position;
        transform.rotation = _rotation;
        if (coroutine != null)
            StopCoroutine(coroutine);
        coroutine = StartCoroutine(Move(_target));
    }

    public override EntityStat DefaultEntityStat()
    {
        return new EntityStat(10f, 0f);
    }

    private IEnumerator Move(Transform _target)
    {
        float lifetime = 0f;
        float degree = 0f;
        // Each launch picks a turn factor of 30–60 and a speed of 8–16 units per second.
        float randomDegree = EntityMissileRocket.MAX_DEGREE + UnityEngine.Random.Range(-EntityMissileRocket.MAX_DEGREE_RAND, EntityMissileRocket.MAX_DEGREE_RAND);
        float randomSpeed = EntityMissileRocket.SPEED + UnityEngine.Random.Range(-EntityMissileRocket.SPEED_RAND, EntityMissileRocket.SPEED_RAND);
        do
        {
            // Distance is measured before this frame's move, so the loop ends one frame after the
            // missile comes within 2 units.
            distance = Vector3.Distance(transform.position, _target.position);
            // lifetime rises by 2 per second and stops at 15 after 7.5 s. The allowed turn is
            // randomDegree × lifetime degrees per second, so with a factor of 45 it is 45°/s after
            // 0.5 s and 675°/s at the cap.
            lifetime = Clamp(lifetime + Time.deltaTime * 2f, 0f, EntityMissileRocket.MAX_DEGREE_RAND);
            degree = randomDegree * Time.deltaTime * lifetime * currentTimeScale;
            Vector3 relativePos = _target.position - transform.position;
            Quaternion rotation = Quaternion.LookRotation(relativePos);
            transform.rotation = Quaternion.RotateTowards(transform.rotation, rotation, degree);
            transform.position += transform.forward * Time.deltaTime * randomSpeed * currentTimeScale;
            yield return null;
        }
        while (distance > 2f);
        yield return null;
        if (!IsDead)
            Explode(true);
        yield break;
    }

    public override void DealDamage(EntityBase _entity, Weapon _weapon, float _damageMultiplier)
    {
        base.DealDamage(_entity, _weapon, _damageMultiplier);
        if (IsDead)
        {
            // Stops the homing so that Move cannot explode the missile again.
            if (coroutine != null)
                StopCoroutine(coroutine);
            Explode(false);
        }
    }

    public override void Explode(bool _dealDamage)
    {
        radius = EntityMissileRocket.EXPLODE_RADIUS;
        GameplayManager.Instance.bulletTrail.ExplosionMissile(transform.position);
        if (_dealDamage)
        {
            AudioManager.Instance.Play(audioClips[1], transform.position, GameAudioCategory.Explosion);
        }
        else
        {
            AudioManager.Instance.Play(audioClips[0], transform.position, GameAudioCategory.Explosion);
        }
        Detarget();
        base.Explode(_dealDamage);
    }

    public void OnTimeScaleUpdate(float _timeScale)
    {
        currentTimeScale = _timeScale;
    }

    /// <summary>
    /// Bounds a value to the range [_min, _max]; it is used to cap lifetime.
    /// </summary>
    private float Clamp(float _value, float _min, float _max)
    {
        if (_value > _max)
            return _max;
        if (_value < _min)
            return _min;
        return _value;
    }

    public void Target(VRGameplayTarget _target)
    {
        currentTarget = _target;
    }

    public void Detarget()
    {
        if (currentTarget != null)
        {
            currentTarget.Detrack();
        }
        currentTarget = null;
    }
}
