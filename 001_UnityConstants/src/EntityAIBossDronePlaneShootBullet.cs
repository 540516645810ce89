/*
 * Runs the drone-plane boss's bullet volley as a coroutine. During the charge it faces the player,
 * shows the aiming ray, and keeps the ray pointed at the player through a parallel RayToPlayer
 * coroutine. It then fires Round shots spaced by Delay, each dealing damage directly and spawning
 * a bullet trail, and finally idles for WaitTime. With the default values, one run takes 3 + 3 ×
 * 0.2 + 0 = 3.6 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EntityAIBossDronePlaneShootBullet : EntityAI
{
    private PlayerController player;
    private Weapon weapon;
    private float chargeTime = 3f;
    private float waitTime;
    /// <summary>
    /// The setter clamps Round to at least 1, so every run that reaches the shooting phase fires at
    /// least once.
    /// </summary>
    private int round = 3;
    private float delay = 0.2f;
    private EntityBossDronePlane entityPlane;

    public EntityAIBossDronePlaneShootBullet(EntityBossDronePlane _entityPlane, PlayerController _player, Weapon _weapon) : base(_entityPlane)
    {
        entityPlane = _entityPlane;
        player = _player;
        weapon = _weapon;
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

    public int Round
    {
        get { return round; }
        set
        {
            round = value;
            if (round < 1)
            {
                round = 1;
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

    public float WaitTime
    {
        get { return waitTime; }
        set
        {
            waitTime = value;
            if (waitTime < 0f)
            {
                waitTime = 0f;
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

        // Copied so that changing Round while the volley is running does not alter it.
        int roundCount = round;
        {
            // start charging
            entityPlane.Face(player.transform, 8f, chargeTime);
            weapon.ray.Show(player.transform, chargeTime);
            player.Warn(entity, chargeTime);
            entity.StartCoroutine(RayToPlayer(chargeTime));
            yield return new WaitForSeconds(chargeTime);
        }
        {
            // start shooting
            bool soundSwitch = false;
            while (roundCount > 0)
            {
                roundCount--;
                // Damage is applied per shot without any raycast, so it does not depend on the
                // trail spawned below, which aims at a random point within 0.1 of the player.
                player.DealDamage(entity, weapon, 1f);
                entity.PlaySound(entity.audioClips[0], soundSwitch ? 0 : 1);
                soundSwitch = !soundSwitch;
                weapon.muzzle.Play();
                TalteBex.Singleton<GameplayManager>.Instance.bulletTrail.ShootEnemyBullet(weapon.front.position, BulletTrailManager.RandomInCircle(player.transform.position, 0.1f), 0f, 0.5f);
                yield return new WaitForSeconds(delay);
            }
        }
        {
            // finish shooting
            yield return new WaitForSeconds(waitTime);
        }
    }

    /// <summary>
    /// Re-aims the weapon ray's transform at the player plus PlayerTargetOffset every frame for
    /// _time seconds, so the ray follows a moving player during the charge.
    /// </summary>
    private IEnumerator RayToPlayer(float _time)
    {
        float time = _time;
        while (time > 0f)
        {
            time -= Time.deltaTime;
            Quaternion lookRotation = Quaternion.LookRotation((player.transform.position + PlayerController.PlayerTargetOffset) - weapon.ray.transform.position);
            weapon.ray.transform.rotation = lookRotation;
            yield return null;
        }
    }
}
