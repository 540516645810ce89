/*
 * Runs the drone-plane boss's sweeping beam attack as a coroutine. It turns toward the player,
 * records the player's position, then charges with a warning and evade. It then fires a raycast
 * beam aimed at that recorded position while spinning the entity one full turn in a random
 * direction. Each frame the beam length and impact particle follow the ray's hit or the 100-unit
 * limit, and the player takes damage at most once. After the sweep it waits half a second, tears
 * down the effects, and waits Delay more seconds before finishing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EntityAIBossDronePlaneShootBeam : EntityAI
{
    private PlayerController player;
    private Weapon weapon;
    private LayerMask mask;
    private ParticleSystem particle;
    private Ray ray;
    private RaycastHit hit;
    private float chargeTime = 3f;
    /// <summary>
    /// Despite its name, BeamSpeed acts as the sweep duration in seconds, because both the progress
    /// step and the per-frame turn divide Time.deltaTime by it.
    /// </summary>
    private float beamSpeed = 5f;
    private float delay = 1f;
    private EntityBossDronePlane entityPlane;

    public EntityAIBossDronePlaneShootBeam(EntityBossDronePlane _entityPlane, PlayerController _player, Weapon _weapon, ParticleSystem _particle, LayerMask _mask) : base(_entityPlane)
    {
        entityPlane = _entityPlane;
        player = _player;
        weapon = _weapon;
        mask = _mask;
        particle = _particle;
    }

    public float ChargeTime
    {
        get { return chargeTime; }
        set
        {
            chargeTime = value;
            if (chargeTime < 0f)
            {
                chargeTime = 0f;
            }
        }
    }

    public float BeamSpeed
    {
        get { return beamSpeed; }
        set
        {
            beamSpeed = value;
            if (beamSpeed < 0f)
            {
                beamSpeed = 0f;
            }
        }
    }

    public float Delay
    {
        get { return delay; }
        set
        {
            delay = value;
            if (delay < 0f)
            {
                delay = 0f;
            }
        }
    }

    public override IEnumerator ExecuteAI()
    {
        if (player.IsDead)
        {
            // interrupt because player dead
            yield break;
        }

        {
            // start charging
            entityPlane.Face(player.transform, 8f, 1f);
            yield return new WaitForSeconds(1f);
        }
        // Captured after facing but before the charge, so the beam starts at where the player
        // stood then, not where they are when it fires.
        Vector3 startPos = player.transform.position;
        {
            // speak alert warning
            entity.PlaySound(entity.audioClips[1], 0);
            weapon.muzzle.Play();
            player.Warn(entity, chargeTime);
            player.StartEvade();
            yield return new WaitForSeconds(chargeTime);
        }
        float lerp = 0f;
        bool isHitPlayer = false;
        {
            // start swinging raycast
            entity.PlaySound(entity.audioClips[5], 1);
            entity.PlaySound(entity.audioClips[2], 2);
            particle.Play();
            weapon.front.LookAt(startPos);
            weapon.ray.ForceShow();
            // A coin flip picks the turn direction; the magnitude is one full turn over the sweep.
            float randomSwing = Random.Range(0f, 1f) > 0.5f ? 360f : -360f;
            while (lerp < 1f)
            {
                lerp += Time.deltaTime / beamSpeed;
                ray = new Ray(weapon.front.position, weapon.front.forward);
                // Each frame's turn is the same fraction of 360 degrees as the lerp step, so the
                // entity completes about one revolution as lerp reaches 1; for example, BeamSpeed
                // 5 gives 72 degrees per second for 5 seconds.
                entity.transform.Rotate(0f, Time.deltaTime / beamSpeed * randomSwing, 0f);
                if (Physics.Raycast(ray, out hit, 100f, mask))
                {
                    EntityHitEvent hitEvent = hit.transform.GetComponent<EntityHitEvent>();
                    if (hitEvent != null)
                    {
                        if (hitEvent.entity == player)
                        {
                            // Damage happens on the first frame the ray meets the player and not
                            // again in this run.
                            if (!isHitPlayer)
                            {
                                player.DealDamage(entity, weapon, 1f);
                                isHitPlayer = true;
                            }
                        }
                    }
                    weapon.ray.SetLength(hit.distance);
                    particle.transform.position = hit.point;
                }
                else
                {
                    weapon.ray.SetLength(100f);
                    particle.transform.position = weapon.front.position + weapon.front.forward * 100f;
                }
                yield return null;
            }
        }
        {
            // complete beam shooting, execution sound, delay time before free.
            yield return new WaitForSeconds(0.5f);
            entity.PlaySound(entity.audioClips[3], 0);
            particle.Stop();
            weapon.muzzle.Stop();
            weapon.ray.Hide();
            player.EndEvade();
            entity.StopSound(2);
            // The task returns only after this further Delay, which is 1 second by default.
            yield return new WaitForSeconds(delay);
        }
    }
}
