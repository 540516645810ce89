/*
 * Hands out pooled guide arrows that sit on the cursor and point at a given target; the returned
 * arrow can be hidden with ResetTarget.
 */
using UnityEngine;

public class VRGameplayGuideArrowEffect : TalteBex.CacheBehaviour
{

    [SerializeField] private PoolList pool;
    [SerializeField] private Transform cursor;

    void Awake()
    {
        TalteBex.Singleton<VRGameplayGuideArrowEffect>.Instance = this;
    }

    public VRGameplayGuideArrow SetTarget(Transform _target)
    {
        var arrow = pool.Pick<VRGameplayGuideArrow>();
        arrow.SetTarget(cursor, _target);
        return arrow;
    }

}
