/*
 * Player charge weapon. Shoot starts a coroutine that plays a charge effect and waits
 * CHARGE_DELAY. It then takes one hit result, spends one ammo, and passes the shot to the stage
 * entity, the bullet trail and audio. Reload refills Ammo from Magazine in its own coroutine. Both
 * coroutines hold the shared isInAction flag through their delays, so Shoot or Reload calls made
 * meanwhile do nothing. Both check ammo at the end and may raise OnOutOfAmmo.
 */
using TalteBex;
using UnityEngine;

public class WeaponBlastGun : WeaponPlayer
{
    private const float SHOOT_DELAY = 0.5f;
    private const float CHARGE_DELAY = 0.8f;
    private const float RELOAD_DELAY = 1;
    [SerializeField]
    private ParticleSystem chargeParticle;
    private Coroutine coroutine;

    public override WeaponStat DefaultWeaponStat ()
    {
        return new WeaponStat (20, 4, 0, 4, 0);
    }

    public override WeaponPlayerAimProperty GetAimProperty ()
    {
        return new WeaponPlayerAimProperty(0.2f, 10, 10, 10);
    }
    
    public override void Shoot (System.Func<BulletHitPoint> _hitEvent)
    {
		base.Shoot (_hitEvent);
		if (isInAction) return;
		// While IsFireAction is set, this weapon starts no shot, even when it is idle.
		if (isFireAction) return;
		if (CanShoot ())
		{
			// Any running shoot or reload coroutine is stopped first, so the weapon runs only one
			// at a time.
			if (coroutine != null) StopCoroutine (coroutine);
			coroutine = StartCoroutine (CoroutineShoot (_hitEvent));
		}
    }

    public override void Reload ()
    {
		base.Reload ();
		if (isInAction) return;
		if (CanReload ())
		{
			if (coroutine != null) StopCoroutine (coroutine);
			coroutine = StartCoroutine (CoroutineReload ());
		}
    }

    System.Collections.IEnumerator CoroutineShoot (System.Func<BulletHitPoint> _hitEvent)
    {
		isInAction = true;
        animator.SetTrigger("Charge");
        chargeParticle.Play();
        Singleton<AudioManager>.Instance.Play(audioClips[0], front.position, GameAudioCategory.GunShot);
        yield return new WaitForSeconds (CHARGE_DELAY);
        chargeParticle.Stop();
        chargeParticle.Clear();
        // The hit is fetched after the charge wait, so it uses the aim at release rather than the
        // aim when Shoot was called.
        hit = _hitEvent.Invoke ();
		stat.Ammo -= 1;
		muzzle.Clear ();
		muzzle.Play ();
        CacheBehaviourInstance<StageBaseEntity>.Instance.ShootPlayerBlastGun(hit.from, hit.to);
        animator.SetTrigger("Shoot");
        Singleton<GameplayManager>.Instance.bulletTrail.ShootPlayerBlastGun (hit.from, hit.to, .5f);
        Singleton<AudioManager>.Instance.Play(audioClips[1], hit.from, GameAudioCategory.GunShot);
        yield return new WaitForSeconds (SHOOT_DELAY);
		isInAction = false;
		if (IsOutOfAmmo ())
		{
			// isInAction is already false here, so the out-of-ammo notice arrives
			// OUT_OF_AMMO_DELAY after the cool-down.
			yield return new WaitForSeconds (OUT_OF_AMMO_DELAY);
			OnOutOfAmmo ();	
		}
    }

    System.Collections.IEnumerator CoroutineReload ()
    {
		isInAction = true;
        // Clears a charge effect that may still be playing if a shoot coroutine was cut short, for
        // example after ForceStopWeaponAction cleared isInAction.
        chargeParticle.Stop();
        chargeParticle.Clear();
        if (IsInfiniteAmmo)
        {
            // Infinite ammo refills Ammo without drawing on Magazine.
            stat.Ammo = stat.MaxAmmo;
        }
        else
        {
            // Example: MaxAmmo 4, Ammo 1, Magazine 2: takeAmmo 3, Magazine -1, so Ammo ends at 3 and
            // Magazine at 0.
            int takeAmmo = stat.MaxAmmo - stat.Ammo;
            stat.Ammo = stat.MaxAmmo;
            stat.Magazine -= takeAmmo;
            if (stat.Magazine < 0) 
            {
                stat.Ammo += stat.Magazine;
                stat.Magazine = 0;
            }
        }
        animator.SetTrigger("Reload"); 
        yield return new WaitForSeconds (RELOAD_DELAY);
		isInAction = false;
		// Unlike the shot path, there is no OUT_OF_AMMO_DELAY wait before the notice.
		if (IsOutOfAmmo ())
		{
			OnOutOfAmmo ();
		}
    }
}
