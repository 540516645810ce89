/*
 * Holds two tasks for the attacker sphere. The move task gives a target position to the gaussian
 * movement, starts the body facing the player, and polls each frame until the entity is within
 * MinimumDistance of the target. The shoot task is a charged burst: ray and warning during the
 * charge, the ray tracked to the player, then one damage call, sound, muzzle flash and trail per
 * round, with no rest after the last shot.
 */
using UnityEngine;
using System.Collections;
using TalteBex;

public class EntityAISphereAttackerMoveGaussian : EntityAI
{
    private GaussianMovement gaussian;
    private EntitySphereAttacker entitySphere;
    private PlayerController player;
    private Vector3 movePosition;
    private float minimumDistance = 1f;

    public EntityAISphereAttackerMoveGaussian(EntitySphereAttacker _entitySphere, PlayerController _player, GaussianMovement _gaussian)
        :base (_entitySphere)
    {
        entitySphere = _entitySphere;
        player = _player;
        gaussian = _gaussian;
    }

    /// <summary>
    /// Read when the task runs, so the owner sets it before StartAI.
    /// </summary>
    public Vector3 MovePosition
    {
        get
        {
            return movePosition;
        }
        set
        {
            movePosition = value;
        }
    }

    /// <summary>
    /// Arrival radius, clamped to at least 0.01 so that zero or negative values cannot demand an
    /// exact hit on the target.
    /// </summary>
    public float MinimumDistance
    {
        get
        {
            return minimumDistance;
        }
        set
        {
            minimumDistance = value;
            if (minimumDistance < 0.01f)
                minimumDistance = 0.01f;
        }
    }

    public override IEnumerator ExecuteAI()
    {
        gaussian.SetPosition(MovePosition);
        entitySphere.Face(player.transform);

        // wait for needed to stop moving.
        float distance;
        // The do-while always yields at least one frame, even when already in range. There is no
        // timeout, so the task ends only when the entity gets close enough.
        do
        {
            distance = Vector3.Distance(entity.transform.position, MovePosition);
            yield return null;
        }
        while (distance > minimumDistance);

        yield break;
    }
}

public class EntityAISphereAttackerShootBullet : EntityAI
{
    private EntitySphereAttacker entitySphere;
    private PlayerController player;
    private Weapon weapon;
    private float chargeTime = 3f;
    private int round = 3;
    private float delay = 0.2f;

    public EntityAISphereAttackerShootBullet(EntitySphereAttacker _entitySphere, PlayerController _player, Weapon _weapon) : base(_entitySphere)
    {
        entitySphere = _entitySphere;
        player = _player;
        weapon = _weapon;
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

    public override IEnumerator ExecuteAI()
    {
        if (player.IsDead)
            yield break;
        // Counts down a copy, so Round is kept for the next run.
        int roundCount = round;
        weapon.ray.Show(player.transform, chargeTime);
        player.Warn(entity, chargeTime);
        entity.StartCoroutine(RayToPlayer(chargeTime));
        // Turns the whole body toward the player for Face's default one second, while the ray
        // tracks on its own coroutine.
        entitySphere.Face(player.transform);
        yield return new WaitForSeconds(chargeTime);
        bool soundSwitch = false;
        while (roundCount > 0)
        {
            roundCount--;
            player.DealDamage(entity, weapon, 1f);
            // Alternates between entity sound sources 1 and 0, starting with 1.
            entity.PlaySound(entity.audioClips[0], soundSwitch ? 0 : 1);
            soundSwitch = !soundSwitch;
            // force shoot bullet trail.
            weapon.muzzle.Play();
            Singleton<GameplayManager>.Instance.bulletTrail.ShootEnemyBullet(weapon.front.position, BulletTrailManager.RandomInCircle(player.transform.position, 0.1f), 0f, 0.5f);
            yield return new WaitForSeconds(delay);
        }
        // The burst ends right after the last delay, and any rest is left to the owner's idle
        // task.
        yield break;
    }

    /// <summary>
    /// The same per-frame ray tracking as the charge phase, for _time seconds.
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
