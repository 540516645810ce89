using UnityEngine;
using TalteBex;

/// <Summary>
/// Entity hit event is script only use for damage handler.
/// </Summary>
public class EntityHitEvent : CacheBehaviour 
{
	[SerializeField]
	bool isBody;
	[SerializeField]
	bool isWeakSpot;

	/// <summary>
	/// The entity for handle create event.
	/// </summary>
	public EntityCreature entity;

	public float damageMultiplier = 1;

	public bool IsBody
	{
		get
		{
			return isBody;
		}
	}

	public bool IsWeakSpot
	{
		get
		{
			return isWeakSpot;
		}
	}

	public void DealDamage(EntityBase _entity, Weapon _weapon)
	{
		// The hit is recorded before damage, so death handlers can read which zone was struck.
		entity.OnEntityHit(this);
		// The zone's multiplier scales the weapon damage, for example a headshot zone.
		entity.DealDamage(_entity, _weapon, damageMultiplier);
	}
}
