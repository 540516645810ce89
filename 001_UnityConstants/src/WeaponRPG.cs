/*
 * Player launcher. A shot spends one Ammo, sends the launch to the stage entity, and hides
 * renderRenderers[0]. Reload and Pickup show that renderer again. Shoot and Reload run coroutines
 * guarded by isInAction. Each reload moves one round from Magazine to Ammo.
 */
using TalteBex;
using UnityEngine;

public class WeaponRPG : WeaponPlayer
{
    private const float SHOOT_DELAY = 1.5f;
    private const float RELOAD_DELAY = 1.5f;
    private Coroutine coroutine;

    public override WeaponStat DefaultWeaponStat ()
    {
        return new WeaponStat(0, 1, 4, 1, 8);
    }

    public override WeaponPlayerAimProperty GetAimProperty ()
    {
        return new WeaponPlayerAimProperty(0, 20, 10, 20);
    }

    public override void Shoot (System.Func<BulletHitPoint> _hitEvent)
    {
        base.Shoot(_hitEvent);
        if (isInAction) return;
        if (CanShoot() ) 
        {
            if (coroutine != null) StopCoroutine (coroutine);
            coroutine = StartCoroutine (CoroutineShoot (_hitEvent));
        }
    }

    public override void Reload ()
    {
        base.Reload();
        if (isInAction) return;
        if (CanReload())
        {
            // The renderer is shown as soon as a reload is accepted, before the coroutine's first
            // frame runs.
            renderRenderers[0].enabled = true;
            if (coroutine != null) StopCoroutine(coroutine);
            coroutine = StartCoroutine(CoroutineReload());
        }
    }

    System.Collections.IEnumerator CoroutineShoot (System.Func<BulletHitPoint> _hitEvent)
    {
        isInAction = true;
        hit = _hitEvent.Invoke();
        stat.Ammo -= 1;
        muzzle.Play();
        // This weapon makes no DealDamage call here; only from and to are handed to the stage
        // entity.
        CacheBehaviourInstance<StageBaseEntity>.Instance.ShootPlayerRPG(hit.from, hit.to);
        animator.SetTrigger("Shoot");
        renderRenderers[0].enabled = false;
        Singleton<AudioManager>.Instance.Play(audioClips[0], hit.from, GameAudioCategory.GunShot);
        // Shoot and Reload stay blocked for 1.5 s after firing, and a following reload adds
        // another 1.5 s.
        yield return new WaitForSeconds(SHOOT_DELAY);
        isInAction = false;
        if (IsOutOfAmmo())
        {
            yield return new WaitForSeconds(OUT_OF_AMMO_DELAY);
            OnOutOfAmmo();
        }
    }

    System.Collections.IEnumerator CoroutineReload ()
    {
        isInAction = true;
        if (IsInfiniteAmmo)
        {
            stat.Ammo = stat.MaxAmmo;
        }
        else
        {
            // Moves exactly one round. For example, Ammo 0 and Magazine 8 become Ammo 1 and
            // Magazine 7.
            stat.Ammo += 1;
            stat.Magazine -= 1;
        }
        renderRenderers[0].enabled = true;
        animator.SetTrigger("Reload"); 
        yield return new WaitForSeconds (RELOAD_DELAY);
        isInAction = false;
        if (IsOutOfAmmo ())
        {
            yield return new WaitForSeconds (OUT_OF_AMMO_DELAY);
            OnOutOfAmmo ();
        }
    }

    public override void Pickup()
    {
        // The renderer is shown on pickup even if the weapon was last left fired and empty.
        renderRenderers[0].enabled = true;
        base.Pickup(); 
    }
}
