/*
 * Player pistol. Each Shoot call runs one shot in a coroutine. The shot takes a hit result, spends
 * one ammo, applies damage and impact effects, then blocks further fire for SHOOT_DELAY. Reload
 * refills Ammo from Magazine over RELOAD_DELAY. Both actions check and set isInAction, so only one
 * runs at a time. isFireAction also blocks Shoot.
 */
using TalteBex;
using UnityEngine;

public class WeaponPistol : WeaponPlayer
{
    private const float SHOOT_DELAY = 0.1f;
    private const float RELOAD_DELAY = 1.7f;
    private Coroutine coroutine;

    public override WeaponStat DefaultWeaponStat ()
    {
        return new WeaponStat(10, 10, 10, 10, 10);
    }

    public override WeaponPlayerAimProperty GetAimProperty ()
    {
        return new WeaponPlayerAimProperty (0, 8, 15, 3);
    }
    
    public override void Shoot (System.Func<BulletHitPoint> _hitEvent)
    {
		// The base call raises OnOutOfAmmo when the weapon is empty. It runs before the isInAction
		// and isFireAction guards, so the notice fires even while the weapon is busy.
		base.Shoot (_hitEvent);
		if (isInAction) return;
		if (isFireAction) return;
		if (CanShoot ())
		{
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
		hit = _hitEvent.Invoke ();
		stat.Ammo -= 1;
		muzzle.Play ();
		// Enemy hits take damage plus the pistol and enemy effects. Other hits get the ground
		// effect. Misses get only the trail.
		if (hit.hitEvent != null) 
		{
			hit.hitEvent.DealDamage (entity, this);
			Singleton<GameplayManager>.Instance.bulletTrail.HitPistol (hit.to, hit.normal);
			Singleton<GameplayManager>.Instance.bulletTrail.HitEnemy (hit.to, hit.normal);
		}
		else if (hit.isHit)
		{
			Singleton<GameplayManager>.Instance.bulletTrail.HitPistol (hit.to, hit.normal);
			Singleton<GameplayManager>.Instance.bulletTrail.HitGround (hit.to, hit.normal);
		}
		Singleton<GameplayManager>.Instance.bulletTrail.ShootPlayerBullet (hit.from, hit.to, SHOOT_DELAY, SHOOT_DELAY);
		animator.SetTrigger("Shoot");
		Singleton<AudioManager>.Instance.Play(audioClips[0], hit.from, GameAudioCategory.GunShot);
        // SHOOT_DELAY of 0.1 s allows at most about ten shots a second, however often Shoot is
        // called.
        yield return new WaitForSeconds (SHOOT_DELAY);
		isInAction = false;
		if (IsOutOfAmmo ())
		{
			yield return new WaitForSeconds (OUT_OF_AMMO_DELAY);
			OnOutOfAmmo ();	
		}
    }

    System.Collections.IEnumerator CoroutineReload ()
    {
        isInAction = true;
        if (IsInfiniteAmmo)
        {
            // Infinite ammo refills Ammo without drawing on Magazine.
            stat.Ammo = stat.MaxAmmo;
        }
        else
        {
            // Example: MaxAmmo 10, Ammo 3, Magazine 4: takeAmmo 7, Magazine -3, so Ammo ends at 7 and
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
		if (IsOutOfAmmo ())
		{
			// After a reload that still leaves the weapon empty, the notice waits
			// OUT_OF_AMMO_DELAY.
			yield return new WaitForSeconds (OUT_OF_AMMO_DELAY);
			OnOutOfAmmo ();
		}
    }
}
