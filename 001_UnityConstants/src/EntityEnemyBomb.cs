/*
 * A thrown bomb that travels along an arc from one point to another and explodes with damage on
 * landing. If it is shot down first, it explodes without damage. Its flight speed follows the time
 * scale reported through OnTimeScaleUpdate.
 */
using System.Collections;
using UnityEngine;

public class EntityEnemyBomb : EntityExplosion, IEntityTimeScaled
{
    private const float SPEED = 5f;
    private const float HEIGHT = 3f;
    private const float EXPLODE_RADIUS = 3f;

    private Coroutine coroutine;
    private float currentTimeScale = 1f;

    public override EntityStat DefaultEntityStat()
    {
        return new EntityStat(10f, 0f);
    }

    public void Throw(Vector3 _from, Vector3 _to)
    {
        stat = DefaultEntityStat();
        transform.position = _from;
        if (coroutine != null)
            StopCoroutine(coroutine);
        coroutine = StartCoroutine(Move(_from, _to));
    }

    private IEnumerator Move(Vector3 _from, Vector3 _to)
    {
        float lerp = 0f;
        float time = 0f;
        float height = 0f;
        float distacne = Vector3.Distance(_from, _to);
        while (lerp < 1f)
        {
            // Progress grows by 5 units of distance per second times the time scale. For a 9-unit
            // throw at scale 1, lerp reaches 1 after 1.8 s, with a peak height of 9 / 3 = 3 at the
            // midpoint.
            time += Time.deltaTime * SPEED * currentTimeScale;
            lerp = time / distacne;
            height = Mathf.Sin(lerp * Mathf.PI) * (distacne / HEIGHT);
            transform.position = Vector3.Lerp(_from, _to, lerp) + (Vector3.up * height);
            yield return null;
        }
        // The last frame can push lerp past 1, where the sine turns negative and lowers the bomb;
        // this line puts it exactly on the target.
        transform.position = _to;
        yield return null;
        if (!IsDead)
            Explode(true);
    }

    public override void DealDamage(EntityBase _entity, Weapon _weapon, float _damageMultiplier)
    {
        base.DealDamage(_entity, _weapon, _damageMultiplier);
        // Stops the flight first so that Move cannot explode the bomb a second time.
        if (IsDead)
        {
            if (coroutine != null)
                StopCoroutine(coroutine);
            Explode(false);
        }
    }

    public override void Explode(bool _dealDamage)
    {
        // With damage, clip 1 plays and explosion damage is dealt; without damage, only clip 0
        // plays. onExplode is raised in both cases.
        radius = EntityEnemyBomb.EXPLODE_RADIUS;
        GameplayManager.Instance.bulletTrail.ExplosionMissile(transform.position);
        if (_dealDamage)
        {
            AudioManager.Instance.Play(audioClips[1], transform.position, GameAudioCategory.Explosion);
            DealExplodeDamage(this, weapon);
        }
        else
        {
            AudioManager.Instance.Play(audioClips[0], transform.position, GameAudioCategory.Explosion);
        }
        if (onExplode != null)
            onExplode();
    }

    public void OnTimeScaleUpdate(float _timeScale)
    {
        currentTimeScale = _timeScale;
    }
}
