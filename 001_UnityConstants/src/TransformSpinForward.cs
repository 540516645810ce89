/*
 * Rolls the object about its local forward axis at speed degrees per second.
 */
using TalteBex;

public class TransformSpinForward : CacheBehaviour
{
	public float speed = 90f;
	
	void Update()
	{
		transform.Rotate(UnityEngine.Vector3.forward,speed * UnityEngine.Time.deltaTime);
	}
}
