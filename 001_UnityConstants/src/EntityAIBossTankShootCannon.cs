/*
 * Aims a two-part boss turret at the player and fires one or more cannon shells. ExecuteAI first
 * eases the turret onto the player, then shows a ray and warns the player for the charge time
 * while a separate coroutine keeps aiming. It then launches one shell per round with a bullet-time
 * slowdown and eases back to the entity's forward direction. gunPosX carries yaw in world space
 * and gunPosY carries pitch in local space.
 */
using System.Collections;
using UnityEngine;

public class EntityAIBossTankShootCannon : EntityAI
{
    /// <summary>
    /// Seconds given both to each shell's target marker and to the 0.5 time-scale slowdown started
    /// with every shot.
    /// </summary>
    private const float BULLETTIME = 3f;
    private WeaponEnemyRay ray;
    private PlayerController player;
    private BulletTimeManager bulletTime;
    private ParticleSystem particle;
    private Transform gun;
    private Transform gunPosX;
    private Transform gunPosY;
    /// <summary>
    /// Defaults are a 0.5 s charge, one round and 0.8 s between rounds; the properties below clamp
    /// charge and delay to at least 0 and rounds to at least 1.
    /// </summary>
    private float chargeTime = 0.5f;
    private int round = 1;
    private float delay = 0.8f;

    public EntityAIBossTankShootCannon(EntityEnemy _entity, WeaponEnemyRay _ray, PlayerController _player, Transform _gunPosX, Transform _gunPosY, Transform _gun, BulletTimeManager _bulletTime, ParticleSystem _particle) : base(_entity)
    {
        entity = _entity;
        ray = _ray;
        player = _player;
        gunPosX = _gunPosX;
        gunPosY = _gunPosY;
        gun = _gun;
        bulletTime = _bulletTime;
        particle = _particle;
    }

    public float ChargeTime
    {
        get { return chargeTime; }
        set
        {
            chargeTime = value;
            if (chargeTime < 0f)
                chargeTime = 0f;
        }
    }

    public int Round
    {
        get { return round; }
        set
        {
            round = value;
            if (round < 1)
                round = 1;
        }
    }

    public float Delay
    {
        get { return delay; }
        set
        {
            delay = value;
            if (delay < 0f)
                delay = 0f;
        }
    }

    public override IEnumerator ExecuteAI()
    {
        // Waits for the one-second aim; if the player died meanwhile, nothing is shown or fired.
        yield return entity.StartCoroutine(RotateLerpToPlayer(1f));
        if (player.IsDead)
            yield break;
        // Reads the round count once, so a Round change during the attack does not affect this
        // run.
        int roundCount = round;
        ray.Show(player.transform, chargeTime);
        player.Warn(entity, chargeTime);
        // Tracking runs unawaited for the charge plus every round's wait. With the defaults that
        // is 0.5 + 0.8 × 1 = 1.3 s, so the turret follows the player until the last wait ends.
        entity.StartCoroutine(RotateToPlayer(chargeTime + delay * roundCount));
        yield return new WaitForSeconds(chargeTime);
        while (roundCount > 0)
        {
            roundCount--;
            // The shell is launched from the gun toward the player's current position; its target
            // marker is built from the player's duckTransform and is released when the shell
            // explodes.
            EntityEnemyCannon cannon = TalteBex.CacheBehaviourInstance<StageBaseEntity>.Instance.LaunchCannonBoss(gun.position, player.transform.position);
            cannon.Target(TalteBex.Singleton<VRGameplayTargetEffect>.Instance.SetTarget(player.duckTransform, cannon.transform, EntityAIBossTankShootCannon.BULLETTIME));
            bulletTime.TimeScale(0.5f, EntityAIBossTankShootCannon.BULLETTIME);
            entity.PlaySound(entity.audioClips[4], 0);
            particle.Play();
            yield return new WaitForSeconds(delay);
        }
        // The AI counts as finished only once the turret is back at idle.
        yield return entity.StartCoroutine(RotateToIdle(1f));
        yield break;
    }

    /// <summary>
    /// Blends both joints from their starting rotations toward the player over _time seconds. The
    /// target is recomputed every frame, so a moving player is followed, and Quaternion.Lerp clamps
    /// the overshoot of the last frame. Sound slot 3 plays only during the turn.
    /// </summary>
    private IEnumerator RotateLerpToPlayer(float _time)
    {
        float lerp = 0f;
        float time = 0f;
        Quaternion rotationX = gunPosX.rotation;
        Quaternion rotationY = gunPosY.localRotation;
        entity.PlaySound(entity.audioClips[1], 3);
        while (lerp < 1f)
        {
            time += Time.deltaTime;
            lerp = time / _time;

            Quaternion lookRotationX = Quaternion.LookRotation(player.transform.position - gunPosX.position);
            Vector3 eulerX = lookRotationX.eulerAngles;
            eulerX.x = 0f;
            lookRotationX = Quaternion.Euler(eulerX);
            gunPosX.rotation = Quaternion.Lerp(rotationX, lookRotationX, lerp);

            Quaternion lookRotationY = Quaternion.LookRotation(player.transform.position - gunPosY.position);
            Vector3 eulerY = lookRotationY.eulerAngles;
            eulerY.y = 0f;
            eulerY.z = 0f;
            lookRotationY = Quaternion.Euler(eulerY);
            gunPosY.localRotation = Quaternion.Lerp(rotationY, lookRotationY, lerp);
            yield return null;
        }
        entity.StopSound(3);
        yield break;
    }

    /// <summary>
    /// Snaps the joints onto the player every frame without blending; pitch aims at the player's
    /// position plus PlayerTargetOffset.
    /// </summary>
    private IEnumerator RotateToPlayer(float _time)
    {
        float time = _time;
        while (time > 0f)
        {
            time -= Time.deltaTime;

            Quaternion lookRotationX = Quaternion.LookRotation(player.transform.position - gunPosX.position);
            Vector3 eulerX = lookRotationX.eulerAngles;
            eulerX.x = 0f;
            lookRotationX = Quaternion.Euler(eulerX);
            gunPosX.rotation = lookRotationX;

            Quaternion lookRotationY = Quaternion.LookRotation(player.transform.position + PlayerController.PlayerTargetOffset - gunPosY.position);
            Vector3 eulerY = lookRotationY.eulerAngles;
            eulerY.y = 0f;
            eulerY.z = 0f;
            lookRotationY = Quaternion.Euler(eulerY);
            gunPosY.localRotation = lookRotationY;
            yield return null;
        }
        yield break;
    }

    /// <summary>
    /// Blends both joints back to the entity's forward direction over _time seconds, using the same
    /// yaw/pitch split as the aiming turn.
    /// </summary>
    private IEnumerator RotateToIdle(float _time)
    {
        float lerp = 0f;
        float time = 0f;
        Quaternion rotationX = gunPosX.rotation;
        Quaternion rotationY = gunPosY.localRotation;
        entity.PlaySound(entity.audioClips[1], 3);
        while (lerp < 1f)
        {
            time += Time.deltaTime;
            lerp = time / _time;

            Quaternion lookRotationX = Quaternion.LookRotation(entity.transform.forward);
            Vector3 eulerX = lookRotationX.eulerAngles;
            eulerX.x = 0f;
            lookRotationX = Quaternion.Euler(eulerX);
            gunPosX.rotation = Quaternion.Lerp(rotationX, lookRotationX, lerp);

            Quaternion lookRotationY = Quaternion.LookRotation(entity.transform.forward);
            Vector3 eulerY = lookRotationY.eulerAngles;
            eulerY.y = 0f;
            eulerY.z = 0f;
            lookRotationY = Quaternion.Euler(eulerY);
            gunPosY.localRotation = Quaternion.Lerp(rotationY, lookRotationY, lerp);
            yield return null;
        }
        entity.StopSound(3);
        yield break;
    }
}
