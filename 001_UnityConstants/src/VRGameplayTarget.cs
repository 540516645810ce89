/*
 * Lock-on marker kept 5 units from the player toward the target, started with the Lock trigger and
 * removed once its delay runs out in unscaled time.
 */
using UnityEngine;

public class VRGameplayTarget : RenderBase
{

    private const float VIRTUAL_DISTANCE = 5;

    private Transform player;
    private Transform target;
    private Color color;
    private float delay;

    public void SetTrack(Transform _player, Transform _target, float _delay)
    {
        this.player = _player;
        this.target = _target;
        // A new lock never shortens a running one: 1.5 seconds left and a new delay of 1 keeps
        // 1.5.
        if (delay < _delay)
        {
            delay = _delay;
        }
        Enable();
        animator.SetTrigger("Lock");
    }

    public void Detrack()
    {
        delay = 0;
        Disable();
    }

    void Update()
    {
        UpdateTranform();
        UpdateTimeOut();
    }

    void UpdateTranform()
    {
        transform.position = player.position;
        transform.LookAt(target);
        transform.position += transform.forward * VIRTUAL_DISTANCE;
    }

    void UpdateTimeOut()
    {
        delay -= Time.unscaledDeltaTime;
        if (delay < 0)
        {
            Detrack();
        }
    }

}
