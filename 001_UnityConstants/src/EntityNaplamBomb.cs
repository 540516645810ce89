/*
 * A bomb that glides in a straight line from a launch point to a target and explodes there. Launch
 * makes it immune, places and aims it, and restarts the Move coroutine. Move interpolates the
 * position each frame, then calls Explode unless the bomb has died meanwhile. Explode sets a
 * 2-unit radius, plays a sound and a missile explosion effect, applies blast damage and invokes
 * onExplode.
 */
using UnityEngine;

public class EntityNaplamBomb : EntityExplosion
{
    /// <summary>
    /// Travel speed in units per second: a 15-unit flight takes 15 / 7.5 = 2 seconds.
    /// </summary>
    public const float SPEED = 7.5f;
    private const float EXPLODE_RADIUS = 2f;

    private Coroutine coroutine;

    public override EntityStat DefaultEntityStat()
    {
        return new EntityStat(0f, 0f);
    }

    public void Launch(Vector3 _from, Vector3 _to)
    {
        IsImmune = true;
        transform.position = _from;
        transform.LookAt(_to, Vector3.up);
        // Stops an earlier flight so that two Move loops never write the position together.
        if (coroutine != null)
            StopCoroutine(coroutine);
        coroutine = StartCoroutine(Move(_from, _to));
    }

    private System.Collections.IEnumerator Move(Vector3 _from, Vector3 _to)
    {
        PlaySound(audioClips[0], 0);
        float lerp = 0f;
        float time = 0f;
        var distacne = Vector3.Distance(_from, _to);
        while (lerp < 1f)
        {
            time += Time.deltaTime * SPEED;
            lerp = time / distacne;
            transform.position = Vector3.Lerp(_from, _to, lerp);
            yield return null;
        }
        transform.position = _to;
        yield return null;
        if (!IsDead)
            Explode(true);
    }

    public override void DealDamage(EntityBase _entity, Weapon _weapon, float _damageMultiplier)
    {
        IsImmune = true;
    }

    public override void Explode(bool _dealDamage)
    {
        radius = EXPLODE_RADIUS;
        TalteBex.Singleton<AudioManager>.Instance.Play(audioClips[1], transform.position, GameAudioCategory.Explosion);
        TalteBex.Singleton<GameplayManager>.Instance.bulletTrail.ExplosionMissile(transform.position);
        DealExplodeDamage(this, weapon);
        if (onExplode != null)
            onExplode.Invoke();
    }
}
