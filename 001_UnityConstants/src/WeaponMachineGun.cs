/*
 * Player automatic rifle with two fire paths chosen by GameOption.ControllerMode. In Joystick,
 * Phone and PhoneController modes, each Shoot call fires one round. Any other mode starts a burst
 * coroutine that fires every BURST_DELAY until ammo runs out or isCancelShoot is set. Reload
 * doubles as the burst cancel: while isShooting is true, the first call only sets isCancelShoot,
 * and a later call does the real reload. Both fire paths report hits the same way, with damage
 * plus impact effects.
 */
using TalteBex;
using UnityEngine;

public class WeaponMachineGun : WeaponPlayer
{
    private const float SHOOT_DELAY = 0.5f;
    private const float BURST_SINGLE = 0.02f;
    private const float BURST_DELAY = 0.1f;
    private const float RELOAD_DELAY = 3;
    private Coroutine coroutine;
    private bool isShooting;
    private bool isCancelShoot;

    public override WeaponStat DefaultWeaponStat ()
    {
        return new WeaponStat(15, 120, 0, 120, 0);
    }

    public override WeaponPlayerAimProperty GetAimProperty ()
    {
        return new WeaponPlayerAimProperty(0.5f, 5, 15, 1.2f);
    }

    public override void Shoot (System.Func<BulletHitPoint> _hitEvent)
    {
		base.Shoot (_hitEvent);
		// Only isInAction is checked here; IsFireAction does not block this weapon.
		if (isInAction) return;
		if (CanShoot ())
		{
            if (GameOption.ControllerMode == GameOption.GameControllerMode.Joystick)
            {
                if (coroutine != null) StopCoroutine(coroutine);
                coroutine = StartCoroutine(CoroutineShoot(_hitEvent));
            }
            else if (GameOption.ControllerMode == GameOption.GameControllerMode.Phone)
            {
                if (coroutine != null) StopCoroutine(coroutine);
                coroutine = StartCoroutine(CoroutineShoot(_hitEvent));
            }
            else if (GameOption.ControllerMode == GameOption.GameControllerMode.PhoneController)
            {
                if (coroutine != null) StopCoroutine(coroutine);
                coroutine = StartCoroutine(CoroutineShoot(_hitEvent));
            }
            else
            {
                // Cleared before each burst, so a cancel left over from an earlier burst does not
                // stop the new one at once.
                isCancelShoot = false;
                if (coroutine != null) StopCoroutine(coroutine);
                coroutine = StartCoroutine(CoroutineShootBurst(_hitEvent));
            }
		}
    }

    public override void Reload ()
    {
        base.Reload();
        // During a burst, Reload only sets the flag, which cancels the burst, and returns.
        if (isCancelShoot == false && isShooting) { isCancelShoot = true; return; }
        // There is no isInAction guard, so once past the burst check, a reload stops whatever
        // coroutine is running.
        if (CanReload ())
        {
            if (coroutine != null) StopCoroutine (coroutine);
            coroutine = StartCoroutine (CoroutineReload ());
        }
    }

    System.Collections.IEnumerator CoroutineShoot (System.Func<BulletHitPoint> _hitEvent)
    {
		isInAction = true;
		isShooting = true;
		hit = _hitEvent.Invoke ();
		stat.Ammo -= 1;
		muzzle.Play ();
		// Enemy hits deal damage and get the rifle impact plus the enemy effect. Other surface
		// hits get the ground effect. Misses get only the trail.
		if (hit.hitEvent != null) 
		{
			hit.hitEvent.DealDamage (entity, this);
			Singleton<GameplayManager>.Instance.bulletTrail.HitAssaultRifle (hit.to, hit.normal);
			Singleton<GameplayManager>.Instance.bulletTrail.HitEnemy (hit.to, hit.normal);
		}
		else if (hit.isHit)
		{
			Singleton<GameplayManager>.Instance.bulletTrail.HitAssaultRifle (hit.to, hit.normal);
			Singleton<GameplayManager>.Instance.bulletTrail.HitGround (hit.to, hit.normal);
		}
		Singleton<GameplayManager>.Instance.bulletTrail.ShootPlayerBullet (hit.from, hit.to, BURST_DELAY, BURST_DELAY);
		animator.SetTrigger("Shoot");
		Singleton<AudioManager>.Instance.Play(audioClips[0], hit.from, GameAudioCategory.GunShot);
        // A single shot locks further fire for 0.08 s.
        yield return new WaitForSeconds (0.08f);
		isInAction = false;
		isShooting = false;
		if (IsOutOfAmmo ())
		{
			yield return new WaitForSeconds (OUT_OF_AMMO_DELAY);
			OnOutOfAmmo ();	
		}
    }

    System.Collections.IEnumerator CoroutineShootBurst (System.Func<BulletHitPoint> _hitEvent)
    {
		isInAction = true;
		isShooting = true;
        // Runs until ammo reaches 0. With 120 rounds and BURST_DELAY 0.1, a full burst lasts about
        // 12 s.
        while (stat.Ammo > 0)
        {
            // Cancel is checked before each round, so it takes effect within one BURST_DELAY. This
            // exit skips the out-of-ammo waits and the notice.
            if (isCancelShoot) { isInAction = false; isShooting = false; yield break; }
            hit = _hitEvent.Invoke();
            stat.Ammo -= 1;
            muzzle.Play();
            if (hit.hitEvent != null)
            {
                hit.hitEvent.DealDamage(entity, this);
                Singleton<GameplayManager>.Instance.bulletTrail.HitAssaultRifle(hit.to, hit.normal);
                Singleton<GameplayManager>.Instance.bulletTrail.HitEnemy(hit.to, hit.normal);
            }
            else if (hit.isHit)
            {
                Singleton<GameplayManager>.Instance.bulletTrail.HitAssaultRifle(hit.to, hit.normal);
                Singleton<GameplayManager>.Instance.bulletTrail.HitGround(hit.to, hit.normal);
            }
            Singleton<GameplayManager>.Instance.bulletTrail.ShootPlayerBullet(hit.from, hit.to, BURST_DELAY, BURST_DELAY);
            animator.SetTrigger("Shoot");
            Singleton<AudioManager>.Instance.Play(audioClips[0], hit.from, GameAudioCategory.GunShot);
            yield return new WaitForSeconds(BURST_DELAY);
        }
        // After the last round, isInAction stays set for 0.5 s. OnOutOfAmmo then follows another
        // 0.5 s later.
        yield return new WaitForSeconds (OUT_OF_AMMO_DELAY);
        isInAction = false;
        isShooting = false;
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
            stat.Ammo = stat.MaxAmmo;
        }
        else
        {
            // Example: MaxAmmo 120, Ammo 30, Magazine 50: takeAmmo 90, Magazine -40, so Ammo ends at
            // 80 and Magazine at 0.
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
        // Shoot stays blocked for the 3 s reload. The notice follows with no extra wait.
        yield return new WaitForSeconds (RELOAD_DELAY);
		isInAction = false;
		if (IsOutOfAmmo ())
		{
			OnOutOfAmmo ();
		}
    }
}
