/*
 * Binds each shield to the entity's transform at construction. Each run spreads every shield
 * evenly from shield 0's angle, then resets and activates it. Example: four shields get offsets 0,
 * 90, 180 and 270 degrees.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EntityAIActiveShield : EntityAI
{
	private EntityEnergyShield[] shields;
	private int soundSourceID;
	
	public EntityAIActiveShield(EntityEnemy _entity, EntityEnergyShield[] _shields) : base(_entity)
	{
		this.entity = _entity;
		this.shields = _shields;
		
		for(int i = 0; i < shields.Length; i++)
		{
			shields[i].SetTarget(entity.transform);
		}
	}
	
	public override IEnumerator ExecuteAI()
	{
		for(int i = 0; i < shields.Length; i++)
		{
			shields[i].currentAngle = shields[0].currentAngle + (i * (360f / shields.Length));
			shields[i].ResetStat();
			shields[i].Active();
		}
		yield break;
	}
}
