/*
 * Pairs visibility with emission: Emit activates the object then plays, and Stop stops then
 * deactivates.
 */
using UnityEngine;

public class ParticleController : MonoBehaviour
{
	[SerializeField]
	private ParticleSystem particle;
	
	public void Emit()
	{
		particle.gameObject.SetActive(true);
		particle.Play();
	}
	
	public void Stop()
	{
		particle.Stop();
		particle.gameObject.SetActive(false);
	}
}
