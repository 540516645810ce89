/*
 * Takes a score popup from the pool and sets it up for the player, target, score and critical
 * flag.
 */
using UnityEngine;

public class VRGameplayScoreEffect : TalteBex.CacheBehaviour
{

    [SerializeField] private PoolList pool;

    void Awake()
    {
        TalteBex.Singleton<VRGameplayScoreEffect>.Instance = this;
    }

    public void Show(Transform _player, Transform _target, int _score, bool _critical)
    {
        var score = pool.Pick<VRGameplayScore>();
        score.Set(_player, _target, _score, _critical);
    }

}
