/*
 * Front end for effect pools. Shots pick a trail object and animate it. Hit effects pick a
 * particle element, place it at the point, face it along _look and activate it with a per-effect
 * value. Bunker explosions play a pooled ParticleSystem directly. Custom particles are not pooled,
 * so replaying an id moves and restarts that single system.
 */
using UnityEngine;
using BitStrap;

public class BulletTrailManager : MonoBehaviour
{
	public Pool playerBulletPool;
	public Pool playerBlastBulletPool;
	
	public Pool enemyBulletPool;
	public Pool enemyRayPool;
	
	public Pool playerWeaponHitPistol;
	public Pool playerWeaponHitAssaultRifle;
	public Pool playerWeaponHitGround;
	public Pool playerWeaponHitEnemy;
	public Pool playerWeaponHitPlayer;
	
	public Pool playerBunkerExplode;
	public Pool enemyBunkerExplode;
	
	public Pool enemyDead;
	public Pool explosionMissile;
	
	[Header("Custom Particle")]
	public GameObject[] customParticle;
	
	/// <summary>
	/// The 0.1 defaults are durations in seconds for head and tail, each lengthened by 1.5 inside
	/// BulletTrailEffect.
	/// </summary>
	public void ShootPlayerBullet(Vector3 _from, Vector3 _to, float _speedTo = 0.1f, float _speedTrail = 0.1f)
	{
		playerBulletPool.Pick<BulletTrailEffect>().Animate(_from, _to, _speedTo, _speedTrail);
	}
	
	public void ShootPlayerBlastGun(Vector3 _from, Vector3 _to, float _speedTo = 0.5f)
	{
		// ParticleTrailMovement travels a fixed 50 units along the shot direction, not to _to
		// itself.
		playerBlastBulletPool.Pick<ParticleTrailMovement>().Animate(_from, _to, _speedTo);
	}
	
	public void ShootEnemyBullet(Vector3 _from, Vector3 _to, float _speedTo = 0.1f, float _speedTrail = 0.1f)
	{
		enemyBulletPool.Pick<BulletTrailEffect>().Animate(_from, _to, _speedTo, _speedTrail);
	}
	
	public void ShootEnemyRay(Vector3 _from, Vector3 _to, float _dissolveSec)
	{
		// The ray stays visible for _dissolveSec seconds of scaled time.
		enemyRayPool.Pick<EnemyRayTrailEffect>().Show(_from, _to, _dissolveSec);
	}
	
	public void HitPistol(Vector3 _pos, Vector3 _look)
	{
		// The five hit methods differ only in their pool; each passes 1 to Active.
		ParticleEventElement p = playerWeaponHitPistol.Pick<ParticleEventElement>();
		p.transform.position = _pos;
		p.transform.forward = _look;
		p.Active(1f);
	}
	
	public void HitAssaultRifle(Vector3 _pos, Vector3 _look)
	{
		ParticleEventElement p = playerWeaponHitAssaultRifle.Pick<ParticleEventElement>();
		p.transform.position = _pos;
		p.transform.forward = _look;
		p.Active(1f);
	}
	
	public void HitGround(Vector3 _pos, Vector3 _look)
	{
		ParticleEventElement p = playerWeaponHitGround.Pick<ParticleEventElement>();
		p.transform.position = _pos;
		p.transform.forward = _look;
		p.Active(1f);
	}
	
	public void HitEnemy(Vector3 _pos, Vector3 _look)
	{
		ParticleEventElement p = playerWeaponHitEnemy.Pick<ParticleEventElement>();
		p.transform.position = _pos;
		p.transform.forward = _look;
		p.Active(1f);
	}
	
	public void HitPlayer(Vector3 _pos, Vector3 _look)
	{
		ParticleEventElement p = playerWeaponHitPlayer.Pick<ParticleEventElement>();
		p.transform.position = _pos;
		p.transform.forward = _look;
		p.Active(1f);
	}
	
	public void PlayerBunkerExplosion(Vector3 _pos)
	{
		// ParticleSystem effects are played directly, with no activation value.
		ParticleSystem p = playerBunkerExplode.Pick<ParticleSystem>();
		p.transform.position = _pos;
		p.Play();
	}
	
	public void EnemyBunkerExplosion(Vector3 _pos)
	{
		ParticleSystem p = enemyBunkerExplode.Pick<ParticleSystem>();
		p.transform.position = _pos;
		p.Play();
	}
	
	public void EnemyDead(Vector3 _pos)
	{
		// Enemy death uses 4, and ExplosionMissile uses 2.
		ParticleEventElement p = enemyDead.Pick<ParticleEventElement>();
		p.transform.position = _pos;
		p.Active(4f);
	}
	
	public void ExplosionMissile(Vector3 _pos)
	{
		ParticleEventElement p = explosionMissile.Pick<ParticleEventElement>();
		p.transform.position = _pos;
		p.Active(2f);
	}
	
	public ParticleSystem GetCustomParticle(int _id)
	{
		// _id must be a valid index into customParticle.
		return (customParticle[_id].GetComponent<ParticleSystem>());
	}
	
	public void CustomParticle(int _id, Vector3 _pos)
	{
		// Every call moves the same system, so an earlier burst is pulled to the new position.
		ParticleSystem p = customParticle[_id].GetComponent<ParticleSystem>();
		p.transform.position = _pos;
		p.Play();
	}
	
	public static Vector3 RandomInCircle(Vector3 vector, float radius)
	{
		// Picks a point inside a sphere of the radius, not a flat circle.
		return (vector + (Random.insideUnitSphere * radius));
	}
}
