/*
 * A bunker with 30 health that takes damage only from weapons whose type includes the Explosion
 * flag. On death it turns off its colliders and plays its explosion before the base death handling
 * runs.
 */
using UnityEngine;

public class EntityEnemyBunker : EntityCreature
{
    public static EntityStat GetDefaultStat()
    {
        return new EntityStat(30f, 0f);
    }

    public override void DealDamage(EntityBase _entity, Weapon _weapon, float _damageMultiplier)
    {
        if ((_weapon.type & WeaponType.Explosion) == WeaponType.Explosion)
        {
            base.DealDamage(_entity, _weapon, _damageMultiplier);
        }
    }

    /// <summary>
    /// Prepares the bunker for reuse by re-enabling its colliders and restoring full health.
    /// </summary>
    public void ResetStat()
    {
        ActiveCollider(true);
        stat = GetDefaultStat();
    }

    public override void OnEntityDead()
    {
        ActiveCollider(false);
        GameplayManager.Instance.bulletTrail.EnemyBunkerExplosion(transform.position);
        AudioManager.Instance.Play(audioClips[0], transform.position, GameAudioCategory.Explosion);
        base.OnEntityDead();
    }

    public void ActiveCollider(bool _isActive)
    {
        for (int a = 0; a < colliders.Length; a++)
        {
            colliders[a].enabled = _isActive;
        }
    }
}
