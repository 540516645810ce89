/*
 * Player bunker creature: ResetStat restores the stat to the static default EntityStat(80, 0), and
 * death spawns an explosion effect and a sound before base death handling.
 */
using UnityEngine;

public class EntityPlayerBunker : EntityCreature
{    
    public void ResetStat()
    {
        stat = GetDefaultStat();
    }

    public static EntityStat GetDefaultStat()
    {
        return new EntityStat(80f, 0f);
    }

    public override void OnEntityDead()
    {
        TalteBex.Singleton<GameplayManager>.Instance.bulletTrail.PlayerBunkerExplosion(transform.position);
        TalteBex.Singleton<AudioManager>.Instance.Play(audioClips[0], transform.position, GameAudioCategory.Explosion);
        base.OnEntityDead();
    }
}
