/*
 * Base for enemy behaviours run as coroutines. ExecuteParallelAI runs another behaviour nested,
 * setting the flag false before it and true after it finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class EntityAI
{
	protected EntityEnemy entity;
	
	public abstract IEnumerator ExecuteAI();
	
	internal EntityAI(EntityEnemy _entity)
	{
		this.entity = _entity;
	}
	
	protected IEnumerator ExecuteParallelAI(EntityAI _ai, System.Action<bool> _setter)
	{
		_setter.Invoke(false);
		
		yield return _ai.ExecuteAI();
		
		_setter.Invoke(true);
	}
}
