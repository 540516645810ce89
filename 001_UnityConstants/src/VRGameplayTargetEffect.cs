/*
 * Gives out pooled lock-on markers. SetTarget starts tracking at once, while Pick returns a marker
 * without setting it up and leaves SetTrack to the caller.
 */
using UnityEngine;

public class VRGameplayTargetEffect : TalteBex.CacheBehaviourInstance<VRGameplayTargetEffect>
{

    [SerializeField] private PoolList pool;

    void Awake()
    {
        TalteBex.Singleton<VRGameplayTargetEffect>.Instance = this;
    }

    public VRGameplayTarget SetTarget(Transform _player, Transform _target, float _delay)
    {
        var target = pool.Pick<VRGameplayTarget>();
        target.SetTrack(_player, _target, _delay);
        return target;
    }

    public VRGameplayTarget Pick()
    {
        return pool.Pick<VRGameplayTarget>();
    }

}
