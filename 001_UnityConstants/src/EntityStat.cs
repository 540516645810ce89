/*
 * Stores health and armor with their maximums. Setters clamp current values to 0..max, and
 * lowering a maximum pulls the current value down.
 */
using UnityEngine;
using System;

[Serializable]
public struct EntityStat
{
	[SerializeField]
	float health;
	[SerializeField]
	float maxHealth;
	[SerializeField]
	float armor;
	[SerializeField]
	float maxArmor;

	/// <summary>
	/// The two-value constructor starts both stats full, with each maximum equal to the given
	/// value.
	/// </summary>
	public EntityStat(float _health, float _armor)
	{
		health = _health;
		maxHealth = _health;
		armor = _armor;
		maxArmor = _armor;
	}
	public EntityStat(float _health, float _maxHealth, float _armor, float _maxArmor)
	{
		health = _health;
		maxHealth = _maxHealth;
		armor = _armor;
		maxArmor = _maxArmor;
	}

	public float Health
	{
		get
		{
			return health;
		}
		set
		{
			// For example, with a maximum of 100, setting 120 stores 100 and setting -5 stores 0.
			health = value;
			if(health > maxHealth)
			{
				health = maxHealth;
			}
			if(health < 0)
			{
				health = 0;
			}
		}
	}
	public float MaxHealth
	{
		get
		{
			return maxHealth;
		}
		set
		{
			maxHealth = value;
			if(health > maxHealth)
			{
				health = maxHealth;
			}
			if(maxHealth < 0)
			{
				maxHealth = 0;
			}
		}
	}
	public float Armor
	{
		get
		{
			return armor;
		}
		set
		{
			armor = value;
			if(armor > maxArmor)
			{
				armor = maxArmor;
			}
			if(armor < 0)
			{
				armor = 0;
			}
		}
	}
	public float MaxArmor
	{
		get
		{
			return maxArmor;
		}
		set
		{
			maxArmor = value;
			if(armor > maxArmor)
			{
				armor = maxArmor;
			}
			if(maxArmor < 0)
			{
				maxArmor = 0;
			}
		}
	}
	/// <summary>
	/// A zero maximum makes this float division return NaN or infinity rather than throw.
	/// </summary>
	public float HealthPercent
	{
		get
		{
			return health / maxHealth;
		}
	}
	public float ArmorPercent
	{
		get
		{
			return armor / maxArmor;
		}
	}
}
