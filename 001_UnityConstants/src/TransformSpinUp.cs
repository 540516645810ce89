/*
 * Turns the object about its local up axis at speed degrees per second.
 */
using TalteBex;

public class TransformSpinUp : CacheBehaviour
{
	public float speed = 90f;
	
	void Update()
	{
		transform.Rotate(UnityEngine.Vector3.up,speed * UnityEngine.Time.deltaTime);
	}
}
