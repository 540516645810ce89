/*
 * Fires and reloads the assault rifle through one coroutine at a time: single shots in joystick,
 * phone and phone-controller modes, and a burst of up to three otherwise. isInAction blocks new
 * shots and reloads while a coroutine is active. Each round asks _hitEvent for a BulletHitPoint,
 * spends one ammo, applies damage and impact effects, draws a trail, plays animation and sound,
 * then waits BURST_DELAY. Reload refills ammo from the magazine pool, and both paths end by
 * checking IsOutOfAmmo.
 */
using UnityEngine;
using System.Collections;

public class WeaponAssaultRifle : WeaponPlayer
{
    const float RELOAD_DELAY = 1.0f;
    const float BURST_DELAY = 0.1f;
    const int BURST_COUNT = 3;

    Coroutine coroutine;

    public override WeaponStat DefaultWeaponStat()
    {
        // Damage 10, with 30 loaded of 30 and 60 spare of 120, in WeaponStat's constructor order.
        return new WeaponStat(10.0f, 30, 60, 30, 120);
    }

    public override WeaponPlayerAimProperty GetAimProperty()
    {
        return new WeaponPlayerAimProperty(0.0f, 15.0f, 15.0f, 2.5f);
    }

    public override void Shoot(System.Func<BulletHitPoint> _hitEvent)
    {
        // The base call runs even when the guard below returns early.
        base.Shoot(_hitEvent);

        if (isInAction == true)
        {
            return;
        }

        if (CanShoot() == true)
        {
            // Replaces any earlier coroutine; one that got past the guard has already cleared
            // isInAction.
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
            }
            if (GameOption.ControllerMode == GameOption.GameControllerMode.Joystick)
            {
                coroutine = StartCoroutine(CoroutineShoot(_hitEvent));
            }
            else if (GameOption.ControllerMode == GameOption.GameControllerMode.Phone)
            {
                coroutine = StartCoroutine(CoroutineShoot(_hitEvent));
            }
            else if (GameOption.ControllerMode == GameOption.GameControllerMode.PhoneController)
            {
                coroutine = StartCoroutine(CoroutineShoot(_hitEvent));
            }
            else
            {
                // Every mode not listed above fires bursts.
                coroutine = StartCoroutine(CoroutineShootBurst(_hitEvent));
            }
        }
    }

    public override void Reload()
    {
        base.Reload();

        if (isInAction == true)
        {
            return;
        }

        if (CanReload() == true)
        {
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
            }
            coroutine = StartCoroutine(CoroutineReload());
        }
    }

    IEnumerator CoroutineShoot(System.Func<BulletHitPoint> _hitEvent)
    {
        isInAction = true;

        hit = _hitEvent.Invoke();
        // Writes through the Ammo setter on the stat field itself, not on a copy.
        stat.Ammo--;
        muzzle.Play();

        // Enemy hits get damage plus rifle and enemy impacts, other surfaces get rifle and ground
        // impacts; misses get only the trail below.
        if (hit.hitEvent != null)
        {
            hit.hitEvent.DealDamage(entity, this);
            TalteBex.Singleton<GameplayManager>.Instance.bulletTrail.HitAssaultRifle(hit.to, hit.normal);
            TalteBex.Singleton<GameplayManager>.Instance.bulletTrail.HitEnemy(hit.to, hit.normal);
        }
        else if (hit.isHit == true)
        {
            TalteBex.Singleton<GameplayManager>.Instance.bulletTrail.HitAssaultRifle(hit.to, hit.normal);
            TalteBex.Singleton<GameplayManager>.Instance.bulletTrail.HitGround(hit.to, hit.normal);
        }
        TalteBex.Singleton<GameplayManager>.Instance.bulletTrail.ShootPlayerBullet(hit.from, hit.to, BURST_DELAY, BURST_DELAY);

        animator.SetTrigger("Shoot");
        TalteBex.Singleton<AudioManager>.Instance.Play(audioClips[0], hit.from, GameAudioCategory.GunShot);

        yield return new WaitForSeconds(BURST_DELAY);

        isInAction = false;

        // Emptying both ammo and magazine waits OUT_OF_AMMO_DELAY before OnOutOfAmmo.
        if (IsOutOfAmmo() == true)
        {
            yield return new WaitForSeconds(OUT_OF_AMMO_DELAY);
            OnOutOfAmmo();
        }
    }

    IEnumerator CoroutineShootBurst(System.Func<BulletHitPoint> _hitEvent)
    {
        isInAction = true;

        int burstCount = BURST_COUNT;

        // Stops early when ammo runs out: with 2 rounds left, a burst fires 2.
        while (burstCount > 0 && stat.Ammo > 0)
        {
            hit = _hitEvent.Invoke();
            stat.Ammo--;
            muzzle.Play();
            
            if (hit.hitEvent != null)
            {
                hit.hitEvent.DealDamage(entity, this);
                TalteBex.Singleton<GameplayManager>.Instance.bulletTrail.HitAssaultRifle(hit.to, hit.normal);
                TalteBex.Singleton<GameplayManager>.Instance.bulletTrail.HitEnemy(hit.to, hit.normal);
            }
            else if (hit.isHit == true)
            {
                TalteBex.Singleton<GameplayManager>.Instance.bulletTrail.HitAssaultRifle(hit.to, hit.normal);
                TalteBex.Singleton<GameplayManager>.Instance.bulletTrail.HitGround(hit.to, hit.normal);
            }
            TalteBex.Singleton<GameplayManager>.Instance.bulletTrail.ShootPlayerBullet(hit.from, hit.to, BURST_DELAY, BURST_DELAY);
            
            burstCount--;

            animator.SetTrigger("Shoot");
            TalteBex.Singleton<AudioManager>.Instance.Play(audioClips[0], hit.from, GameAudioCategory.GunShot);

            // The wait follows every round, so a full burst keeps isInAction set for about 0.3 s.
            yield return new WaitForSeconds(BURST_DELAY);
        }

        isInAction = false;
        
        if (IsOutOfAmmo() == true)
        {
            yield return new WaitForSeconds(OUT_OF_AMMO_DELAY);
            OnOutOfAmmo();
        }
    }

    IEnumerator CoroutineReload()
    {
        isInAction = true;

        // Infinite ammo refills without touching the magazine pool.
        if (IsInfiniteAmmo == true)
        {
            stat.Ammo = stat.MaxAmmo;
        }
        else
        {
            // Example: MaxAmmo 30, Ammo 12, Magazine 10 gives takeAmmo 18 and Magazine -8, since
            // the setter only caps upward; the step below then leaves Ammo 22 and Magazine 0.
            int takeAmmo = stat.MaxAmmo - stat.Ammo;
            stat.Ammo = stat.MaxAmmo;
            stat.Magazine -= takeAmmo;
            if (stat.Magazine < 0)
            {
                stat.Ammo += stat.Magazine;
                stat.Magazine = 0;
            }
        }

        // Stats change at once; the delay only holds isInAction.
        animator.SetTrigger("Reload");

        yield return new WaitForSeconds(RELOAD_DELAY);

        isInAction = false;

        // Unlike the shooting paths, no OUT_OF_AMMO_DELAY wait comes first.
        if (IsOutOfAmmo() == true)
        {
            OnOutOfAmmo();
        }
    }
}
