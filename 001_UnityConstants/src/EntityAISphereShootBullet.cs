/*
 * Runs a charged burst against the player. During the charge it shows an aiming ray and warns the
 * player, while a side coroutine turns the ray toward the player each frame. Each round then deals
 * one damage call, plays a sound on alternating sources, flashes the muzzle and draws a bullet
 * trail. The settings are read on every run, so an owner can change Round or ChargeTime between
 * runs.
 */
using UnityEngine;
using System.Collections;
using TalteBex;

public class EntityAISphereShootBullet : EntityAI
{
    private PlayerController player;
    private Weapon weapon;
    private float waitTime;
    private AudioClip clip;
    /// <summary>
    /// The two entity sound-source indices the shots alternate between.
    /// </summary>
    private int soundSource1, soundSource2;
    private float chargeTime = 3f;
    private int round = 3;
    private float delay = 0.2f;

    public EntityAISphereShootBullet(EntityEnemy _entity, PlayerController _player, Weapon _weapon, AudioClip _clip,
        int _soundSource1, int _soundSource2) : base (_entity)
    {
        entity = _entity;
        player = _player;
        weapon = _weapon;
        clip = _clip;
        soundSource1 = _soundSource1;
        soundSource2 = _soundSource2;
    }

    /// <summary>
    /// Also sets how long the ray is shown and tracked; clamped to 0 or more.
    /// </summary>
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

    /// <summary>
    /// Shots per burst; clamped to at least 1, so a run always fires.
    /// </summary>
    public int Round
    {
        get
        {
            return round;
        }
        set
        {
            round = value;
            if (round < 1)
                round = 1;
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

    /// <summary>
    /// Pause after the last shot's delay before the task ends; clamped to 0 or more.
    /// </summary>
    public float WaitTime
    {
        get
        {
            return waitTime;
        }
        set
        {
            waitTime = value;
            if (waitTime < 0f)
                waitTime = 0f;
        }
    }

    public override IEnumerator ExecuteAI()
    {
        if (player.IsDead)
            yield break;
        // Counts down a copy, so the Round setting stays intact for the next run.
        int roundCount = round;
        weapon.ray.Show(player.transform, chargeTime);
        player.Warn(entity, chargeTime);
        // Started on the entity so the ray tracking runs alongside the charge wait below.
        entity.StartCoroutine(RayToPlayer(chargeTime));
        yield return new WaitForSeconds(chargeTime);
        bool soundSwitch = false;
        // With round 3 and delay 0.2, shots land at the end of the charge, then +0.2 s and +0.4 s,
        // and a final 0.2 s passes before WaitTime.
        while (roundCount > 0)
        {
            roundCount--;
            player.DealDamage(entity, weapon, 1f);
            // soundSwitch starts false, so the first shot uses soundSource2 and later shots
            // alternate.
            entity.PlaySound(clip, soundSwitch ? soundSource1 : soundSource2);
            soundSwitch = !soundSwitch;
            // force shoot bullet trail.
            weapon.muzzle.Play();
            // The trail is only visual, aimed at a random point within 0.1 of the player; the
            // damage was already dealt above.
            Singleton<GameplayManager>.Instance.bulletTrail.ShootEnemyBullet(weapon.front.position, BulletTrailManager.RandomInCircle(player.transform.position, 0.1f), 0f, 0.5f);
            yield return new WaitForSeconds(delay);
        }
        yield return new WaitForSeconds(waitTime);
        yield break;
    }

    /// <summary>
    /// Each frame for _time seconds, rotates the ray toward the player's position plus
    /// PlayerTargetOffset.
    /// </summary>
    private IEnumerator RayToPlayer(float _time)
    {
        float time = _time;
        while (time > 0f)
        {
            time -= Time.deltaTime;
            Quaternion lookRotation = Quaternion.LookRotation(player.transform.position + PlayerController.PlayerTargetOffset - weapon.ray.transform.position);
            weapon.ray.transform.rotation = lookRotation;
            yield return null;
        }
        yield break;
    }
}
