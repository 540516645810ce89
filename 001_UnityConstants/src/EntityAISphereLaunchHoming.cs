/*
 * Performs one homing-launch attack. It opens the entity, spawns a homing sphere aimed at the
 * player's transform, and fires launch sound and particles. After a second it closes and gives the
 * sphere a target from the targeting effect. It then blocks until that sphere is dead and an
 * optional extra delay has passed, so the owner's next task starts only after the launched sphere
 * is gone.
 */
using UnityEngine;
using System.Collections;
using TalteBex;

public class EntityAISphereLaunchHoming : EntityAI
{
    private PlayerController player;
    private ParticleSystem particle;
    private AudioClip soundOpen;
    private AudioClip soundLaunch;
    private float delay;

    public EntityAISphereLaunchHoming(EntityEnemy _entity, PlayerController _player, ParticleSystem _particle, AudioClip _soundOpen, AudioClip _soundLaunch)
        : base(_entity)
    {
        entity = _entity;
        player = _player;
        particle = _particle;
        soundOpen = _soundOpen;
        soundLaunch = _soundLaunch;
    }

    /// <summary>
    /// Extra pause after the homing sphere dies; negative values clamp to 0, which skips the wait.
    /// </summary>
    public float Delay
    {
        get
        {
            return delay;
        }
        set
        {
            delay = value;
            if (delay < 0f)
                delay = 0f;
        }
    }

    public override IEnumerator ExecuteAI()
    {
        // A dead player ends the attack before any animation, sound or spawn.
        if (player.IsDead)
            yield break;
        entity.animator.SetTrigger("Open");
        entity.PlaySound(soundOpen, 0);
        yield return new WaitForSeconds(1f);
        EntitySphereHomimg homing = CacheBehaviourInstance<StageBaseEntity>.Instance.LaunchSphereHoming(entity.transform.position, player.transform);
        entity.PlaySound(soundLaunch, 1);
        particle.Play();
        yield return new WaitForSeconds(1f);
        entity.animator.SetTrigger("Close");
        // The sphere can already be dead one second after launch; in that case no target is
        // assigned and the loop below exits at once.
        if (!homing.IsDead)
        {
            homing.Target(Singleton<VRGameplayTargetEffect>.Instance.SetTarget(
                player.duckTransform, homing.transform, 9999f));
        }
        // Polls once per frame, so the attack lasts as long as the homing sphere survives.
        while (!homing.IsDead)
        {
            yield return null;
        }
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }
        yield break;
    }
}
