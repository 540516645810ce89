/*
 * Plays a boss death sequence as one coroutine. For about three seconds it sets off missile
 * explosions at random points within 5 units of a spot 2 units above the entity. It then shows a
 * custom particle, plays a last explosion sound and calls OnEntityDead.
 */
using System.Collections;
using UnityEngine;

public class EntityAIBossTankExplosion : EntityAI
{
    private const float DEAD_DELAY = 3f;

    public EntityAIBossTankExplosion(EntityEnemy _entity) : base(_entity)
    {
        entity = _entity;
    }

    public override IEnumerator ExecuteAI()
    {
        float deadDelay = EntityAIBossTankExplosion.DEAD_DELAY;
        bool soundSwitch = false;
        // Each pass subtracts and then waits the same random 0.1–0.2 s, so the loop exits with
        // 0–0.2 s left. That remainder is waited after the final burst, which keeps the total near
        // 3 s.
        while (deadDelay > 0.2f)
        {
            float rand = Random.Range(0.1f, 0.2f);
            deadDelay -= rand;
            Vector3 randomExplosionPosition = (Random.insideUnitSphere * 5f) + new Vector3(0f, 2f, 0f);
            GameplayManager.Instance.bulletTrail.ExplosionMissile(entity.transform.position + randomExplosionPosition);
            entity.PlaySound(entity.audioClips[6], soundSwitch ? 0 : 1);
            soundSwitch = !soundSwitch;
            yield return new WaitForSeconds(rand);
        }
        Vector3 finalExplosionPosition = (Random.insideUnitSphere * 5f) + new Vector3(0f, 2f, 0f);
        GameplayManager.Instance.bulletTrail.ExplosionMissile(entity.transform.position + finalExplosionPosition);
        entity.PlaySound(entity.audioClips[6], soundSwitch ? 0 : 1);
        soundSwitch = !soundSwitch;
        yield return new WaitForSeconds(deadDelay);
        GameplayManager.Instance.bulletTrail.CustomParticle(0, entity.transform.position);
        yield return new WaitForSeconds(0.8f);
        TalteBex.Singleton<AudioManager>.Instance.Play(entity.audioClips[6], entity.transform.position, GameAudioCategory.Explosion);
        entity.OnEntityDead();
        yield break;
    }
}
