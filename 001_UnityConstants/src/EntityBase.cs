using UnityEngine;
using System;

/// <Summary>
/// Entity base is base of all entity in Unity.
/// </Summary>
public class EntityBase : RenderBase
{
	public Collider[] colliders;
	public Action onEnable;
	public Action onDisable;
	public Action onScoreUpdate;

	/// <summary>
	/// On when enable, when we call EntityBase.
	/// </summary>
	public virtual void OnEntityEnable()
	{
		if (onEnable != null)
		{
			onEnable();
		}
		// Listeners run before the entity is enabled and shown. On disable they run before hide,
		// so they see a live entity.
		Enable();
		Show();
	}

	/// <summary>
	/// On when disable, when we call EntityBase.
	/// </summary>
	public virtual void OnEntityDisable()
	{
		if (onDisable != null)
		{
			onDisable();
		}
		Hide();
		Disable();
	}

	public virtual void OnScoreUpdate()
	{
		if (onScoreUpdate != null)
		{
			onScoreUpdate();
		}
	}
}
