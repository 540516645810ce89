/*
 * Optionally damages nearby entities, then fires onExplode.
 */
using UnityEngine;
using System;

public class EntityExplosion : EntityCreature
{
	public Action onExplode;

	[SerializeField]
	protected Weapon weapon;
	[SerializeField]
	protected LayerMask explodeMask;
	protected RaycastHit[] explodeHits;
	protected float radius = 1;

	public virtual void Explode(bool _dealDamage)
	{
		if (_dealDamage)
		{
			DealExplodeDamage(this, weapon);
		}
		if(onExplode != null)
		{
			onExplode();
		}
	}

	public virtual void DealExplodeDamage(EntityCreature _entity, Weapon _weapon)
	{
		// Each body-part collider on explodeMask within radius of the explosion deals weapon
		// damage with its own multiplier, as long as it belongs to a living entity other than this
		// one. An entity with two body colliders in range is therefore hit twice.
		explodeHits = Physics.SphereCastAll(transform.position, radius, Vector3.forward, 0, explodeMask);
		for (int i = 0; i < explodeHits.Length; i++)
		{
			EntityHitEvent hitEvent = explodeHits[i].transform.GetComponent<EntityHitEvent>();
			if (hitEvent != null && hitEvent.entity != this)
			{
				if (hitEvent.entity.IsDead)
					continue;
				if (hitEvent.IsBody)
					hitEvent.DealDamage(_entity, _weapon);
			}
		}
	}
}
