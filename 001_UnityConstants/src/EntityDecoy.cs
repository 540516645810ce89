/*
 * A decoy projectile that flies straight at a target transform at 12 units per second. Once it is
 * within one unit, it waits one more frame and raises onDecoy. Restarting a sequence only raises
 * onSequenceRestart.
 */
using System;
using System.Collections;
using UnityEngine;

public class EntityDecoy : EntityInteractable, IEntitySequence
{
    private const float SPEED = 12f;

    public Action onSequenceRestart;
    public Action onDecoy;
    private Coroutine coroutine;
    private float delay;
    private float distance;

    public void Launch(Vector3 _position, Transform _target)
    {
        transform.position = _position;
        // Stops any earlier flight so that only one movement coroutine runs at a time.
        if (coroutine != null)
            StopCoroutine(coroutine);
        coroutine = StartCoroutine(MissileMove(_target));
    }

    private IEnumerator MissileMove(Transform _target)
    {
        delay = 0f;
        distance = Vector3.Distance(transform.position, _target.position);
        transform.LookAt(_target);
        // Distance is measured before the loop, so a decoy launched within one unit of the target
        // does not move and raises onDecoy after two frames.
        while (distance > 1f)
        {
            delay += Time.deltaTime;
            // MoveTowards never passes the target, and the distance is rechecked against the
            // target's current position every frame.
            transform.position = Vector3.MoveTowards(transform.position, _target.position, SPEED * Time.deltaTime);
            distance = Vector3.Distance(transform.position, _target.position);
            yield return null;
        }
        yield return null;
        Decoy();
        yield break;
    }

    public void Decoy()
    {
        if (onDecoy != null)
            onDecoy();
    }

    public void OnSequenceRestart()
    {
        if (onSequenceRestart != null)
            onSequenceRestart();
    }
}
