/*
 * Registers itself as the shared ArrowEffectManager on Awake and initializes its arrow pool. Hands
 * out arrows on request, and CallbackArrow disables each arrow in the pool's list.
 */
using UnityEngine;
using BitStrap;

public class ArrowEffectManager : TalteBex.CacheBehaviour
{
	[SerializeField]
	private Pool arrows;
	
	private void Awake()
	{
		TalteBex.Singleton<ArrowEffectManager>.Instance = this;
		
		arrows.Initialize();
	}
	
	public WaypointArrow GetArrow()
	{
		return arrows.Pick<WaypointArrow>();
	}
	
	public void CallbackArrow()
	{
		foreach(GameObject go in arrows.list.Each())
		{
			go.GetComponent<WaypointArrow>().Disable();
		}
	}
}
