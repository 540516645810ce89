/*
 * Runs a laser-beam sweep. After a warned charge, it picks the beam anchor farthest from the
 * player as the start and the nearest as the end. Each frame it aims the weapon front along the
 * line between them, raycasts, damages the player at most once per sweep, and sizes the ray and
 * impact particle to the hit. The player's evade state starts before the sweep and ends after it,
 * and sound, particles, muzzle and ray are stopped before the closing delay.
 */
using UnityEngine;
using System.Collections;

public class EntityAISphereShootLaserBeam : EntityAI
{
    private PlayerController player;
    private Weapon weapon;
    private Transform[] beamPos;
    private LayerMask mask;
    private ParticleSystem particle;
    private Ray ray;
    private RaycastHit hit;
    private float chargeTime = 3f;
    /// <summary>
    /// Seconds the sweep takes from start to end anchor, since lerp grows by deltaTime / beamSpeed.
    /// At 0 the division yields infinity and the sweep ends after one frame.
    /// </summary>
    private float beamSpeed = 5f;
    private float delay = 1f;

    public EntityAISphereShootLaserBeam(EntityEnemy _entity, PlayerController _player, Weapon _weapon, 
        ParticleSystem _particle, LayerMask _mask, Transform[] _beamPos):base(_entity)
    {
        entity = _entity;
        player = _player;
        weapon = _weapon;
        mask = _mask;
        beamPos = _beamPos;
        particle = _particle;
    }

    public float ChargeTime
    {
        get
        {
            return chargeTime;
        }
        set
        {
            chargeTime = value;
            if (chargeTime < 0f)
                chargeTime = 0f;
        }
    }

    public float BeamSpeed
    {
        get
        {
            return beamSpeed;
        }
        set
        {
            beamSpeed = value;
            if (beamSpeed < 0f)
                beamSpeed = 0f;
        }
    }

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
        if (player.IsDead)
            yield break;
        entity.PlaySound(entity.audioClips[1], 0);
        weapon.muzzle.Play();
        player.Warn(entity, chargeTime);
        yield return new WaitForSeconds(chargeTime);
        player.StartEvade();

        Transform startPos = null;
        Transform endPos = null;
        float nearDistance = 0f;
        float farDistance = 0f;
        // find the longest distance. and make it the startpoint.
        for (int i = 0; i < beamPos.Length; i++)
        {
            float distance = Vector3.Distance(player.transform.position, beamPos[i].position);
            // Strict comparison keeps the earliest anchor among equally far ones.
            if (farDistance < distance)
            {
                farDistance = distance;
                startPos = beamPos[i];
            }
        }
        // Seeding with the largest distance and using >= lets the last of equally near anchors
        // win; with a single anchor, start and end are the same point.
        nearDistance = farDistance;
        // find the shortest distance. and make it the endpoint.
        for (int i = 0; i < beamPos.Length; i++)
        {
            float distance = Vector3.Distance(player.transform.position, beamPos[i].position);
            if (nearDistance >= distance)
            {
                nearDistance = distance;
                endPos = beamPos[i];
            }
        }

        float lerp = 0f;
        bool isHitPlayer = false;

        entity.PlaySound(entity.audioClips[7], 1);
        entity.PlaySound(entity.audioClips[2], 2);
        particle.Play();

        while (lerp < 1f)
        {
            // With beamSpeed 5 at 60 fps, lerp rises about 0.0033 per frame, so the sweep takes
            // about 300 frames.
            lerp += Time.deltaTime / beamSpeed;
            // The ray is forced visible every frame of the sweep.
            weapon.ray.ForceShow();
            weapon.front.LookAt(Vector3.Lerp(startPos.position, endPos.position, lerp));
            ray = new Ray(weapon.front.position, weapon.front.forward);
            // The ray reaches 100 units against the mask; a miss draws the full 100-unit ray and
            // parks the particle at its far end.
            if (Physics.Raycast(ray, out hit, 100f, mask))
            {
                EntityHitEvent hitEvent = hit.transform.GetComponent<EntityHitEvent>();
                if (hitEvent != null)
                {
                    if (hitEvent.entity == player)
                    {
                        // The flag limits damage to one DealDamage per sweep, even when the beam
                        // crosses the player for many frames.
                        if (isHitPlayer == false)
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
        // The beam holds at its end point for 0.5 s before everything is shut down.
        yield return new WaitForSeconds(0.5f);
        entity.StopSound(2);
        entity.PlaySound(entity.audioClips[3], 0);
        player.EndEvade();
        particle.Stop();
        weapon.muzzle.Stop();
        weapon.ray.Hide();
        yield return new WaitForSeconds(delay);
        yield break;
    }

    /// <summary>
    /// Turns the ray transform to face the given world point.
    /// </summary>
    private void RayToPoint(Vector3 _position, float _distance)
    {
        Quaternion lookRotation = Quaternion.LookRotation(_position - weapon.ray.transform.position);
        weapon.ray.transform.rotation = lookRotation;
    }
}
