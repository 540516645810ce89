/*
 * A rocket moved in Update that starts at 5 units per second and gains 5 more every second, flying
 * straight along its launch direction. It explodes with damage on its first hit in collideMask or
 * after 8 seconds, and without damage when shot down. Launch enables the component and Explode
 * disables it.
 */
using UnityEngine;

public class EntityEnemyRPG : EntityExplosion, IEntityTimeScaled, IEntityTargetable
{
    private const float EXPLODE_RADIUS = 4f;
    private const float SPEED_START = 5f;
    private const float AUTO_EXPLODE_TIME = 8f;
    private const float ACCELERATION = 5f;

    [SerializeField]
    private ParticleSystem particle;
    [SerializeField]
    private LayerMask collideMask;

    private Ray ray;
    private RaycastHit hit;
    private bool isHit;
    private float speed;
    private float delay;
    private float length;
    private VRGameplayTarget currentTarget;
    private float currentTimeScale = 1f;

    public override EntityStat DefaultEntityStat()
    {
        return new EntityStat(10f, 0f);
    }

    public void Launch(Vector3 _from, Vector3 _to)
    {
        // Clears particles left from an earlier flight before the rocket is reused.
        particle.Clear();
        stat = DefaultEntityStat();
        speed = SPEED_START;
        delay = EntityEnemyRPG.AUTO_EXPLODE_TIME;
        transform.position = _from;
        Vector3 dir = (_to - transform.position);
        transform.rotation = Quaternion.LookRotation(dir);
        enabled = true;
    }

    public override void Explode(bool _dealDamage)
    {
        enabled = false;
        radius = EntityEnemyRPG.EXPLODE_RADIUS;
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

    private void Update()
    {
        // Acceleration ignores the time scale while the step uses it. After 2 s the speed is 15,
        // and at scale 0.5 the rocket then covers 7.5 units per second.
        speed += EntityEnemyRPG.ACCELERATION * Time.deltaTime;
        delay -= Time.deltaTime;
        length = speed * Time.deltaTime * currentTimeScale;
        if (delay < 0f)
        {
            Explode(true);
            return;
        }
        ray = new Ray(transform.position, transform.forward);
        // The ray checks exactly this frame's step before the move, so a fast rocket does not skip
        // a collider between frames.
        isHit = Physics.Raycast(ray, out hit, length, collideMask);
        transform.position += transform.forward * length;
        if (isHit)
        {
            Explode(true);
        }
    }

    public override void DealDamage(EntityBase _entity, Weapon _weapon, float _damageMultiplier)
    {
        base.DealDamage(_entity, _weapon, _damageMultiplier);
        // When shot down, the rocket explodes at once with the no-damage sound.
        if (IsDead)
        {
            Explode(false);
        }
    }

    public void OnTimeScaleUpdate(float _timeScale)
    {
        currentTimeScale = _timeScale;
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
