/*
 * Pooled arrow that sits on a root transform at 10 times scale and points at its target each
 * frame. SetTarget shows it and ResetTarget hides it.
 */
using UnityEngine;

public class VRGameplayGuideArrow : TalteBex.CacheBehaviour
{

    Transform root;
    Transform target;
    Transform player;
    readonly Vector3 ARROW_SCALE = new Vector3(10, 10, 10);

    public void SetTarget(Transform _root, Transform _target)
    {
        root = _root;
        player = TalteBex.Singleton<GameplayManager>.Instance.player.transform;
        target = _target;
        MoveOut();
    }

    public void ResetTarget()
    {
        target = null;
        MoveOver();
    }

    public void MoveOver()
    {
        enabled = false;
        gameObject.SetActive(false);
    }

    public void MoveOut()
    {
        enabled = true;
        gameObject.SetActive(true);
    }

    void Update()
    {
        // Position and scale are set again each frame, so the arrow follows the root.
        transform.position = root.position;
        transform.localScale = ARROW_SCALE;
        transform.LookAt(target);
    }

}
