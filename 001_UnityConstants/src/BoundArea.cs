/*
 * Rebuilds an axis-aligned Bounds each frame from its position and size. IsActive records whether
 * its scene is currently loaded.
 */
using UnityEngine;
using TalteBex;

public class BoundArea : TalteBex.CacheBehaviour
{
	public Vector3 size;
	public string boundName;
	
	private bool isActive;
	
	[HideInInspector]
	public Bounds boundArea;

	private void Update()
	{
		boundArea = new Bounds(transform.position, size);
	}
	
	public bool IsActive
	{
		get
		{
			return (isActive);
		}
		set
		{
			isActive = value;
		}
	}
}
