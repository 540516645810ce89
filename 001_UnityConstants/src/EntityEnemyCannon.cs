/*
 * A cannon shell moved in Update. It flies straight along its launch direction at 10 units per
 * second times the time scale. It explodes with damage on its first hit in collideMask or after 5
 * seconds, and without damage when shot down. Launch enables the component and Explode disables
 * it, which starts and stops Update.
 */
using UnityEngine;

public class EntityEnemyCannon : EntityExplosion, IEntityTimeScaled, IEntityTargetable
{
    private const float EXPLODE_RADIUS = 3f;
    private const float SPEED = 10f;
    private const float AUTO_EXPLODE_TIME = 5f;

    [SerializeField]
    private LayerMask collideMask;

    private Ray ray;
    private RaycastHit hit;
    private bool isHit;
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
        stat = DefaultEntityStat();
        delay = EntityEnemyCannon.AUTO_EXPLODE_TIME;
        transform.position = _from;
        Vector3 dir = (_to - transform.position);
        transform.rotation = Quaternion.LookRotation(dir);
        enabled = true;
    }

    public override void Explode(bool _dealDamage)
    {
        enabled = false;
        radius = EntityEnemyCannon.EXPLODE_RADIUS;
        GameplayManager.Instance.bulletTrail.ExplosionMissile(transform.position);
        if (_dealDamage)
        {
            AudioManager.Instance.Play(audioClips[1], transform.position, GameAudioCategory.Explosion);
        }
        else
        {
            AudioManager.Instance.Play(audioClips[0], transform.position, GameAudioCategory.Explosion);
        }
        // Releases the target marker before the base explosion runs.
        Detarget();
        base.Explode(_dealDamage);
    }

    private void Update()
    {
        length = Time.deltaTime * EntityEnemyCannon.SPEED * currentTimeScale;
        // The fuse ignores currentTimeScale, so a 0.5 scale halves the distance covered in 5 s but
        // leaves the fuse unchanged.
        delay -= Time.deltaTime;
        if (delay < 0f)
        {
            Explode(true);
            return;
        }
        ray = new Ray(transform.position, transform.forward);
        // The ray covers exactly this frame's step before the move, so a collider on the path is
        // not skipped between frames. At 60 fps and scale 1, the step is 10 / 60 ≈ 0.17 units.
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
