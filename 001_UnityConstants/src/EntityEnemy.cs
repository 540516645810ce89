using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <Summary>
/// Entity enemy is C# controls enemies, spawn out of entity. 
/// You can custom anything to be an enemies by inherit this class.
/// </Summary>
public class EntityEnemy : EntityLiving
{
	const float SIGHT_DISTANCE = 100;

	[SerializeField]
	protected Transform sightTransform;
	[SerializeField]
	protected LayerMask sightMask;
	[SerializeField]
	protected int[] scores;

	protected Ray sightRay;
	protected RaycastHit sightHit;
	protected Coroutine coroutineTask;
	protected Coroutine coroutineAI;
	protected bool hasScore = false;

	/// <summary>
	/// On when entity are spawn on stage.
	/// </summary>
	public override void OnEntitySpawn()
	{
		base.OnEntitySpawn();
		// The task starts after the base spawn logic and is stopped after the base despawn logic.
		StartTask();
	}

	/// <summary>
	/// On when entity are despawn on stage.
	/// </summary>
	public override void OnEntityDespawn()
	{
		base.OnEntityDespawn();
		StopTask();
	}

	/// <summary>
	/// Initialize enemy and AI, so we can random and handle all enemies.
	/// </summary>
	public virtual void InitializeAI()
	{

	}

	/// <summary>
	/// Active project task process,
	/// </summary>
	protected void StartTask()
	{
		coroutineTask = StartCoroutine(ExecuteTask());
	}

	/// <summary>
	/// Stop project task process,
	/// </summary>
	protected void StopTask()
	{
		if (coroutineTask != null)
		{
			StopCoroutine(coroutineTask);
		}
	}

	protected Coroutine StartAI(EntityAI _task)
	{
		// Only the latest AI coroutine is tracked. Starting a new one without StopAI leaves the
		// earlier one running, beyond the reach of StopAI.
		coroutineAI = StartCoroutine(_task.ExecuteAI());
		return coroutineAI;
	}

	protected void StopAI()
	{
		if (coroutineAI != null)
		{
			StopCoroutine(coroutineAI);
		}
	}

	/// <Summary>
	/// Check is entity sight on target?
	/// </Summary>
	public bool IsTargetOnSight(EntityCreature _target)
	{
		// This rotates sightTransform as a side effect. The first collider hit within 100 units on
		// sightMask must belong to the target, so any object in between blocks sight.
		sightTransform.LookAt(_target.transform);
		sightRay = new Ray(sightTransform.position, sightTransform.forward);
		if (Physics.Raycast(sightRay, out sightHit, SIGHT_DISTANCE, sightMask))
		{
			EntityHitEvent hitEvent = sightHit.transform.GetComponent<EntityHitEvent>();
			// Requires a hit-event component on the hit collider's transform that points back to
			// the target creature.
			if (hitEvent != null && hitEvent.entity == _target)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Prevent player shoot entity. If this entity are not performing.
	/// </summary>
	public void ActiveCollider(bool _isActive)
	{
		for(int i = 0; i < colliders.Length; i ++)
		{
			colliders[i].enabled = _isActive;
		}
	}

	/// <Summary>
	/// Entity will be execute all task until end of this function enumerator. 
	/// It is uses a lot for initializing all enemy AI and check status to call some behavior in AI.
	/// </Summary>
	public virtual IEnumerator ExecuteTask()
	{
		yield break;
	}
}
