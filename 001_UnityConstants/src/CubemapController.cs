/*
 * Shared instance that shows or hides the cubemap object by toggling its active state.
 */
using UnityEngine;
using TalteBex;

public class CubemapController : TalteBex.CacheBehaviourInstance<CubemapController>
{
	[SerializeField]
	private GameObject cubeMapObject;
	
	public void SetEnable(bool _enable)
	{
		cubeMapObject.SetActive(_enable);
	}
}
