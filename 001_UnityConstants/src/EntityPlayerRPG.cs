/*
 * A player rocket driven by Update once Launch enables the component. Each frame its speed grows
 * by ACCELERATION per second; it raycasts the stretch it is about to cover and then moves forward
 * by that stretch. It explodes on a hit, or when the AUTO_EXPLODE_TIME countdown drops below zero.
 * Explode disables the component so that Update stops, sets the radius, plays effects and defers
 * to the base explosion. Damage it receives only keeps it immune.
 */
using UnityEngine;

public class EntityPlayerRPG : EntityExplosion
{
    private const float EXPLODE_RADIUS = 3.5f;
    /// <summary>
    /// How fast the bullet go.
    /// </summary>
    private const float SPEED_START = 40f;
    /// <summary>
    /// If time over 5 sec, explode! kaboom!!!!
    /// </summary>
    private const float AUTO_EXPLODE_TIME = 5f;
    private const float ACCELERATION = 40f;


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

    public void Launch(Vector3 _from, Vector3 _to)
    {
        IsImmune = true;
        particle.Clear();
        speed = SPEED_START;
        delay = AUTO_EXPLODE_TIME;
        transform.position = _from;
        Vector3 direction = _to - transform.position;
        transform.rotation = Quaternion.LookRotation(direction);
        enabled = true;
    }

    private void Update()
    {
        speed += ACCELERATION * Time.deltaTime;
        delay -= Time.deltaTime;
        // This frame's step: at 60 fps the first frame gives a speed of 40.67 and a step of about
        // 0.68 units.
        length = speed * Time.deltaTime;
        // The timeout explodes the rocket and ends this frame's step.
        if (delay < 0f)
        {
            Explode(true);
            return;
        }
        ray = new Ray(transform.position, transform.forward);
        // Casting before the move finds anything inside the coming step.
        isHit = Physics.Raycast(ray, out hit, length, collideMask);
        transform.position += transform.forward * length;
        if (isHit)
            Explode(true);
    }

    public override void DealDamage(EntityBase _entity, Weapon _weapon, float _damageMultiplier)
    {
        IsImmune = true;
    }

    public override void Explode(bool _dealDamage)
    {
        enabled = false;
        radius = EXPLODE_RADIUS;
        TalteBex.Singleton<GameplayManager>.Instance.bulletTrail.ExplosionMissile(transform.position);
        TalteBex.Singleton<AudioManager>.Instance.Play(audioClips[0], transform.position, GameAudioCategory.Explosion);
        base.Explode(_dealDamage);
    }
}
