/*
 * Holds an EntityStat and applies damage to it. onDamage fires before each hit, and onDead fires
 * after any hit that leaves health at 0.
 */
using UnityEngine;
using System;

public class EntityCreature : EntityInteractable
{
	public EntityStat stat;
	public Action onDamage;
	public Action onDead;

	protected EntityHitEvent lastHit;
	bool isImmune;

	public bool IsImmune
	{
		get
		{
			return isImmune;
		}
		set
		{
			isImmune = value;
		}
	}

	public bool IsDead
	{
		get
		{
			// Immune creatures never report dead.
			return isImmune ? false : stat.Health <= 0;
		}
	}

	public virtual EntityStat DefaultEntityStat()
	{
		return new EntityStat(0, 0);
	}

	public virtual void DealDamage(EntityBase _entity, Weapon _weapon, float _damageMultiplier)
	{
		OnEntityDamage(_weapon.stat.Damage * _damageMultiplier);
	}

	public virtual void OnEntityHit(EntityHitEvent _hitEvent)
	{
		lastHit = _hitEvent;
	}

	public virtual void OnEntityDamage(float _damage)
	{
		if(onDamage != null)
		{
			onDamage();
		}
		Damage(_damage);
		if (IsDead)
		{
			OnEntityDead();
		}
	}

	public virtual void OnEntityDead()
	{
		if (onDead != null)
		{
			onDead();
		}
	}

	public void Damage(float _amount)
	{
		if(_amount > 0)
		{
			if (isImmune)
				return;
			// Armor absorbs damage first and any overflow reaches health. For example, armor 3 and
			// 5 damage leave armor at 0 and take 2 from health.
			if(stat.Armor > 0)
			{
				float overflow = _amount - stat.Armor;
				stat.Armor -= _amount;
				if(overflow > 0)
				{
					stat.Health -= overflow;
				}
			}
			else
			{
				stat.Health -= _amount;
			}
		}
		else
		{
			// Zero or negative amounts heal by their magnitude, even while immune.
			stat.Health += Mathf.Abs(_amount);
		}
	}
}
