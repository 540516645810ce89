/*
 * Moves this object along a WaypointPath at speed units per second, facing the direction of
 * travel, and shuts itself off after one pass. StartTrack resets the distance, places the arrow,
 * then shows it. Update advances the distance and wraps it with path.Repeat.
 */
using UnityEngine;

public class WaypointArrow : TalteBex.CacheBehaviour
{
    public WaypointPath     path;

    public float            speed = 1.0f;
    public GameObject       arrowHead;
    public GameObject       arrowBody;
    public TrailRenderer    trail;
    public ParticleSystem   particle;

    float distance = 0.0f;
    float newDistance = 0.0f;

    Ray ray;

    void Awake()
    {
        Disable();
    }

    public void StartTrack(WaypointPath _path)
    {
        path = _path;
        distance = 0.0f;
        newDistance = 0.0f;
        // Placing the arrow before Enable means the trail cleared there holds no streak from the
        // old position.
        Update();
        Enable();
    }

    public void Enable()
    {
        enabled = true;

        arrowHead.SetActive(true);
        arrowBody.SetActive(true);

        particle.Play();
        trail.Clear();
    }

    public void Disable()
    {
        enabled = false;

        arrowHead.SetActive(false);
        arrowBody.SetActive(false);

        particle.Stop();
    }

    void Update()
    {
        newDistance = path.Repeat(distance + Time.deltaTime * speed);
        // A wrapped value below the last one means the end was passed: with length 10, 9.9 plus a
        // 0.3 step wraps to 0.2, so the arrow stops.
        if (distance > newDistance)
        {
            Disable();
            return;
        }
        distance = newDistance;
        
        ray = path.GetRouteRay(distance);
        transform.position = ray.origin;
        transform.forward = ray.direction;
    }
}
