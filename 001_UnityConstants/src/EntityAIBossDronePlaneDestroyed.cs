/*
 * Plays the drone-plane boss death sequence. It moves the gaussian mover to the center node, then
 * sets off random explosions within 5 units of the body, alternating between two sound slots,
 * until about five seconds have passed. Finally it plays a positional explosion sound and calls
 * OnEntityDead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EntityAIBossDronePlaneDestroyed : EntityAI
{
    private const float DEAD_DELAY = 5f;

    private GaussianMovement gaussian;
    private StageNodeAI nodeCenter;

    public EntityAIBossDronePlaneDestroyed(EntityEnemy _entity, StageNodeAI _nodeCenter, GaussianMovement _gaussian) : base(_entity)
    {
        entity = _entity;
        nodeCenter = _nodeCenter;
        gaussian = _gaussian;
    }

    public override IEnumerator ExecuteAI()
    {
        TalteBex.Singleton<GameplayManager>.Instance.bulletTrail.CustomParticle(2, entity.transform.position);
        float deadDelay = EntityAIBossDronePlaneDestroyed.DEAD_DELAY;
        bool soundSwitch = false;
        gaussian.SetPosition(nodeCenter.transform.position);
        // Each pass subtracts a random 0.1 to 0.2 s and waits that long. The loop stops once at
        // most 0.2 s remains, and that remainder is always above zero: for example, 0.27 minus
        // 0.15 leaves 0.12 for the final wait below.
        while (deadDelay > 0.2f)
        {
            float rand = Random.Range(0.1f, 0.2f);
            deadDelay -= rand;
            TalteBex.Singleton<GameplayManager>.Instance.bulletTrail.ExplosionMissile(entity.transform.position + (Random.insideUnitSphere * 5f));
            entity.PlaySound(entity.audioClips[4], soundSwitch ? 0 : 1);
            soundSwitch = !soundSwitch;
            yield return new WaitForSeconds(rand);
        }
        TalteBex.Singleton<GameplayManager>.Instance.bulletTrail.ExplosionMissile(entity.transform.position + (Random.insideUnitSphere * 5f));
        entity.PlaySound(entity.audioClips[4], soundSwitch ? 0 : 1);
        soundSwitch = !soundSwitch;
        yield return new WaitForSeconds(deadDelay);
        TalteBex.Singleton<AudioManager>.Instance.Play(entity.audioClips[4], entity.transform.position, GameAudioCategory.Explosion);
        entity.OnEntityDead();
    }
}
