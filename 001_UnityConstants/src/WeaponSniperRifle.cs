/*
 * Player rifle. Shoot and Reload each run one coroutine guarded by isInAction. A shot takes a hit
 * result, spends one ammo, damages a target that carries a hitEvent, and draws a trail. It has no
 * muzzle, impact or audio effects. Reload sets Ammo to MaxAmmo and leaves Magazine unchanged.
 */
using TalteBex;
using UnityEngine;

public class WeaponSniperRifle : WeaponPlayer
{
    private const float SHOOT_DELAY = 0.1f;
    private const float RELOAD_DELAY = 0.5f;
    private const float BURST_DELAY = 0.1f;
    private const int BURST_COUNT = 3;
    private Coroutine coroutine;

    public override WeaponStat DefaultWeaponStat ()
    {
        return new WeaponStat(20, 1, 1, 1, 1);
    }
    
    public override void Shoot (System.Func<BulletHitPoint> _hitEvent)
    {
		base.Shoot (_hitEvent);
		if (isInAction) return;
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
		// Hits without a hitEvent, and misses, leave only the trail.
		if (hit.hitEvent != null) hit.hitEvent.DealDamage (entity, this);
        Singleton<GameplayManager>.Instance.bulletTrail.ShootPlayerBullet(hit.from, hit.to, BURST_DELAY, BURST_DELAY);
        animator.SetTrigger("Shoot"); 
        yield return new WaitForSeconds (SHOOT_DELAY);
		isInAction = false;
		if (IsOutOfAmmo ())
		{
			OnOutOfAmmo ();	
		}
    }

    System.Collections.IEnumerator CoroutineReload ()
    {
		isInAction = true;
		// Fills straight to MaxAmmo for every reload, whatever IsInfiniteAmmo holds, and never
		// draws on Magazine.
		stat.Ammo = stat.MaxAmmo;
		animator.SetTrigger("Reload"); 
        yield return new WaitForSeconds (RELOAD_DELAY);
		isInAction = false;
		if (IsOutOfAmmo ())
		{
			OnOutOfAmmo (); 
		}
    }
}
