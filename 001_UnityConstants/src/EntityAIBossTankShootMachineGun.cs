/*
 * Aims a two-part boss turret at the player and fires a machine-gun burst. ExecuteAI eases the
 * turret onto the player, then shows the weapon's ray and warns the player for the charge time.
 * Each round deals one hit of damage and draws one bullet trail, and afterward the turret eases
 * back to the entity's forward direction. A separate coroutine keeps the turret on the player
 * through both the charge and the burst.
 */
using System.Collections;
using UnityEngine;

public class EntityAIBossTankShootMachineGun : EntityAI
{
    private Weapon weapon;
    private PlayerController player;
    private Transform gunPosX;
    private Transform gunPosY;
    /// <summary>
    /// Defaults are a 3 s charge, three rounds and 0.2 s between rounds; the properties clamp
    /// charge and delay to at least 0 and rounds to at least 1.
    /// </summary>
    private float chargeTime = 3f;
    private int round = 3;
    private float delay = 0.2f;

    public EntityAIBossTankShootMachineGun(EntityEnemy _entity, Weapon _weapon, PlayerController _player, Transform _gunPosX, Transform _gunPosY) : base(_entity)
    {
        entity = _entity;
        weapon = _weapon;
        player = _player;
        gunPosX = _gunPosX;
        gunPosY = _gunPosY;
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
        yield return entity.StartCoroutine(RotateLerpToPlayer(1f));
        // If the player died during the one-second aim, nothing is shown or fired.
        if (player.IsDead)
            yield break;
        int roundCount = round;
        weapon.ray.Show(player.transform, chargeTime);
        player.Warn(entity, chargeTime);
        // Tracking runs unawaited for the charge plus every round's wait, which with the defaults
        // is 3 + 0.2 × 3 = 3.6 s.
        entity.StartCoroutine(RotateToPlayer(chargeTime + delay * roundCount));
        // Clip 2 plays once, on slot 0, as the charge begins.
        entity.PlaySound(entity.audioClips[2], 0);
        yield return new WaitForSeconds(chargeTime);
        bool soundSwitch = true;
        while (roundCount > 0)
        {
            roundCount--;
            // Damage at multiplier 1 is applied to the player on every round, independent of where
            // the trail below ends.
            player.DealDamage(entity, weapon, 1f);
            // The trail runs from the weapon's front to a random point within 0.1 of the player's
            // position.
            GameplayManager.Instance.bulletTrail.ShootEnemyBullet(weapon.front.position, BulletTrailManager.RandomInCircle(player.transform.position, 0.1f), 0f, 0.5f);
            // Shot sounds alternate the second argument between 0 and 1 on successive rounds.
            entity.PlaySound(entity.audioClips[3], soundSwitch ? 0 : 1);
            soundSwitch = !soundSwitch;
            yield return new WaitForSeconds(delay);
        }
        yield return entity.StartCoroutine(RotateToIdle(1f));
        yield break;
    }

    /// <summary>
    /// Blends both joints toward the player over _time seconds, recomputing the target each frame.
    /// Yaw goes to gunPosX in world space and pitch to gunPosY in local space, and sound slot 3
    /// plays only while turning.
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
    /// Snaps the joints onto the player each frame for _time seconds; pitch aims at the player plus
    /// PlayerTargetOffset.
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
    /// Blends both joints back toward the entity's forward direction over _time seconds.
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
