/*
 * Binds each shield to the entity at construction. Each run redeploys only the inactive shields
 * and leaves active ones untouched. A redeployed shield returns to its slot angle, 360/N times its
 * index from shield 0. Each redeployed shield plays the deploy sound through soundSourceID, so
 * three inactive shields give three calls in the same frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EntityAIDeployShield : EntityAI
{
	private AudioClip soundDeploy;
	
	private EntityEnergyShield[] shields;
	private int soundSourceID;
	
	public EntityAIDeployShield(EntityEnemy _entity, EntityEnergyShield[] _shields, AudioClip _soundDeploy, int _soundSourceID) : base(_entity)
	{
		this.entity = _entity;
		this.shields = _shields;
		this.soundDeploy = _soundDeploy;
		this.soundSourceID = _soundSourceID;
		
		for(int i = 0; i < shields.Length; i++)
		{
			shields[i].SetTarget(entity.transform);
		}
	}
	
	public override IEnumerator ExecuteAI()
	{
		for(int i = 0; i < shields.Length; i++)
		{
			if(!shields[i].IsActive) {
				shields[i].currentAngle = shields[0].currentAngle + (i * (360f / shields.Length));
				shields[i].ResetStat();
				shields[i].Active();
				entity.PlaySound(soundDeploy, soundSourceID);
			}
		}
		yield break;
	}
}
