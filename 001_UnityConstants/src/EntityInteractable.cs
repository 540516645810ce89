using System;

/// <Summary>
/// Entity interactable can trigger event without gun, aim or gaze on it.
/// So you can trigger auto event when you just tap on the screen.
/// </Summary>
public class EntityInteractable : EntityBase
{
	public Action onTap;
	public Action onGaze;
	public Action onExit;

	/// <summary>
	/// On when player tap on screen.
	/// </summary>
	public virtual void OnEntityTap()
	{
		// Events with no listeners are ignored.
		if (onTap != null)
		{
			onTap();
		}
	}

	/// <summary>
	/// On when player gaze on it.
	/// </summary>
	public virtual void OnEntityGaze()
	{
		if (onGaze != null)
		{
			onGaze();
		}
	}

	/// <summary>
	/// On when player look away it with gaze.
	/// </summary>
	public virtual void OnEntityExit()
	{
		if (onExit != null)
		{
			onExit();
		}
	}
}
