/*
 * Plays a death sequence as a coroutine. It triggers the Dead animation, then sets off missile
 * explosions at the entity's position at random intervals, alternating between two sound sources.
 * It ends with a particle burst, an explosion sound through the audio manager and the entity's own
 * dead handler.
 */
using UnityEngine;
using System.Collections;
using TalteBex;

public class EntityAISphereExplode : EntityAI
{
    /// <summary>
    /// Total time the random blasts span before the final particle burst.
    /// </summary>
    private const float DEAD_DELAY = 4f;
    private GaussianMovement gaussian;

    public EntityAISphereExplode(EntityEnemy _entity, GaussianMovement _gaussian):base(_entity)
    {
        entity = _entity;
        gaussian = _gaussian;
    }

    public override IEnumerator ExecuteAI()
    {
        entity.animator.SetTrigger("Dead");
        // 4 sec.
        float deadDelay = DEAD_DELAY;
        bool soundSwitch = false;
        // Each pass subtracts a random 0.5–1.5 s step and stops once 1.5 s or less remain, so the
        // loop fires 2 to 5 blasts. For example, 4 − 1.2 = 2.8 continues and 2.8 − 1.4 = 1.4 stops
        // after two.
        while (deadDelay > 1.5f)
        {
            float rand = Random.Range(0.5f, 1.5f);
            deadDelay -= rand;
            Singleton<GameplayManager>.Instance.bulletTrail.ExplosionMissile(entity.transform.position);
            entity.PlaySound(entity.audioClips[6], soundSwitch ? 0 : 1);
            soundSwitch = !soundSwitch;
            yield return new WaitForSeconds(rand);
        }
        Singleton<GameplayManager>.Instance.bulletTrail.ExplosionMissile(entity.transform.position);
        entity.PlaySound(entity.audioClips[6], soundSwitch ? 0 : 1);
        soundSwitch = !soundSwitch;
        // The remainder is above 0 and at most 1.5 s, so the blasts plus this wait always add up
        // to exactly DEAD_DELAY.
        yield return new WaitForSeconds(deadDelay);
        Singleton<GameplayManager>.Instance.bulletTrail.CustomParticle(0, entity.transform.position);
        yield return new WaitForSeconds(0.8f);
        Singleton<AudioManager>.Instance.Play(entity.audioClips[6], entity.transform.position, GameAudioCategory.Explosion);
        // The dead handler runs last, after the 0.8 s particle wait, so the whole sequence plays
        // before the entity is torn down.
        entity.OnEntityDead();
        yield break;
    }
}
