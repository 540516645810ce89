/*
 * Runs one beam attack for the drone-plane boss as a coroutine. It charges while facing and
 * warning the player, then starts the supplied movement AI in parallel and sweeps a raycast beam
 * for Duration seconds. Each frame the ray is rebuilt from weapon.front, and the beam length and
 * impact particle follow either the hit point or the 100-unit limit. The player can be damaged at
 * most once per run. If the plane records a hit from the player's RPG weapon, the beam ends at
 * once and the parallel movement is stopped; otherwise the method waits for that movement to
 * finish before returning.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EntityAIBossDronePlaneBeamStrike : EntityAI
{
    private EntityBossDronePlane entityPlane;
    private PlayerController player;
    private EntityAI aiMove;
    private Weapon weapon;
    private LayerMask mask;
    private ParticleSystem particle;
    private Ray ray;
    private RaycastHit hit;
    /// <summary>
    /// Both times are in seconds, and the setters clamp negative values to zero.
    /// </summary>
    private float chargeTime = 3f;
    private float duration = 3f;

    public EntityAIBossDronePlaneBeamStrike(EntityBossDronePlane _entityPlane, PlayerController _player, EntityAI _aiMove, Weapon _weapon, ParticleSystem _particle, LayerMask _mask) : base(_entityPlane)
    {
        entityPlane = _entityPlane;
        player = _player;
        aiMove = _aiMove;
        weapon = _weapon;
        particle = _particle;
        mask = _mask;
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

    public float Duration
    {
        get { return duration; }
        set
        {
            duration = value;
            if (duration < 0f)
            {
                duration = 0f;
            }
        }
    }

    /// <summary>
    /// Returns with no effects when the player is already dead, so callers can start it without
    /// checking first.
    /// </summary>
    public override IEnumerator ExecuteAI()
    {
        if (player.IsDead)
        {
            // interrupt because player dead
            yield break;
        }

        {
            // start charging
            entityPlane.Face(player.transform, 8f, chargeTime);
            entityPlane.PlaySound(entityPlane.audioClips[1], 0);
            weapon.muzzle.Play();
            player.Warn(entityPlane, chargeTime);
            player.StartEvade();
            // The player stays warned and in evade for the whole charge; EndEvade is called on
            // both exit paths below.
            yield return new WaitForSeconds(chargeTime);
        }
        // Movement runs on the plane's own coroutine so it carries on during the beam; the handle
        // is kept so it can be stopped on interruption or awaited at the end.
        Coroutine co = entityPlane.StartCoroutine(aiMove.ExecuteAI());
        {
            // start aiming raycast
            entityPlane.PlaySound(entityPlane.audioClips[5], 1);
            entityPlane.PlaySound(entityPlane.audioClips[2], 2);
            particle.Play();
            // Sets the same fixed rotation about the local x axis on every run, so each beam
            // starts from the same tilt whatever earlier attacks left behind.
            weapon.front.localRotation = new Quaternion(0.2588191f, 0f, 0f, 0.9659258f);
            weapon.ray.ForceShow();
        }
        float lerp = 0f;
        bool isHitPlayer = false;
        while (lerp < 1f)
        {
            // update raycast
            lerp += Time.deltaTime / duration;
            ray = new Ray(weapon.front.position, weapon.front.forward);
            if (Physics.Raycast(ray, out hit, 100f, mask))
            {
                EntityHitEvent hitEvent = hit.transform.GetComponent<EntityHitEvent>();
                if (hitEvent != null)
                {
                    if (hitEvent.entity == player)
                    {
                        // Only the first frame the ray touches the player deals damage, however
                        // long the beam stays on them.
                        if(!isHitPlayer)
                        {
                            player.DealDamage(entityPlane, weapon, 1f);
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
            // Checked every frame after the ray update, so the interrupt takes effect within one
            // frame of the plane recording an RPG hit.
            if(entityPlane.lastWeaponHit == player.playerWeapon.RPG.weapon)
            {
                {
                    // interrupted by a hit, stop the beam at once.
                    entityPlane.PlaySound(entityPlane.audioClips[3], 0);
                    entityPlane.StopSound(2);
                    particle.Stop();
                    weapon.muzzle.Stop();
                    weapon.ray.Hide();
                    player.EndEvade();
                    // The movement coroutine co is stopped too, so it does not run into the next
                    // step.
                    entityPlane.StopCoroutine(co);
                    yield break;
                }
            }
            yield return null;
        }
        {
            // complete beam shooting, execution sound, delay time before free.
            yield return new WaitForSeconds(0.5f);
            entityPlane.PlaySound(entityPlane.audioClips[3], 0);
            particle.Stop();
            weapon.muzzle.Stop();
            weapon.ray.Hide();
            player.EndEvade();
            entityPlane.StopSound(2);
        }
        // Holds the attack open until the movement coroutine started above has finished.
        yield return co;
    }
}
