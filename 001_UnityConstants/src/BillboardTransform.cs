/*
 * Each frame turns this object to match the main camera's facing and up direction; with no main
 * camera it disables itself.
 */
using UnityEngine;

public class BillboardTransform : TalteBex.CacheBehaviour
{

    private Camera camera;

    void OnEnable()
    {
        camera = Camera.main;
    }

    void Update()
    {
        if (camera == null)
        {
            enabled = false;
            return;
        }
        transform.LookAt(transform.position + camera.transform.rotation * Vector3.forward,
            camera.transform.rotation * Vector3.up);
    }

}
