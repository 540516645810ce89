/*
 * Summons sphere attackers around the drone-plane boss. ExecuteAI spawns Count attackers, one
 * every SpawnDelay seconds, and SpawnEntityAttacker wires each attacker's callbacks. On spawn, the
 * attacker is registered with the stage event and raises the boss's minionCount. On death, it is
 * unregistered, destroyed, and lowers the count. On a sequence restart, it is destroyed and the
 * count is set to zero. Only the last two attackers of a run can drop a weapon pickup when they
 * die.
 */
using System.Collections;
using UnityEngine;

public class EntityAIBossDronePlaneSummonAttacker : EntityAI
{
    private EntityBossDronePlane entityPlane;
    private EntitySphereAttacker entityAttackerPrefab;
    private PlayerController player;
    private ParticleSystem laserBeamTrail;
    private int count = 1;
    private float spawnDelay = 0.5f;

    public EntityAIBossDronePlaneSummonAttacker(EntityBossDronePlane _entityPlane, PlayerController _player, EntitySphereAttacker _entityAttackerPrefab) : base(_entityPlane)
    {
        entityPlane = _entityPlane;
        player = _player;
        entityAttackerPrefab = _entityAttackerPrefab;
    }

    public int Count
    {
        get { return count; }
        set
        {
            count = value;
            if (count < 1)
            {
                count = 1;
            }
        }
    }

    public float SpawnDelay
    {
        get { return spawnDelay; }
        set
        {
            spawnDelay = value;
            if (spawnDelay < 0f)
            {
                spawnDelay = 0f;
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

        // spawn attacker
        int currentCount = count;
        while (currentCount > 0)
        {
            currentCount--;
            if (currentCount < 2)
            {
                SpawnEntityAttacker(true);
            }
            else
            {
                SpawnEntityAttacker(false);
            }
            yield return new WaitForSeconds(spawnDelay);
        }
    }

    private EntitySphereAttacker SpawnEntityAttacker(bool _dropItem)
    {
        EntitySphereAttacker entityAttacker = Object.Instantiate(entityAttackerPrefab);
        // Each attacker starts at the boss's position and targets a random point 10 units away in
        // any direction.
        entityAttacker.Set(player, entityPlane.transform.position, entityPlane.transform.position + (Random.onUnitSphere * 10f));
        entityAttacker.onSpawn = delegate ()
        {
            TalteBex.Singleton<GameplayManager>.Instance.stage.stageEvent.ActiveEntitySequence(entityAttacker);
            entityPlane.minionCount++;
        };
        if (_dropItem)
        {
            entityAttacker.onDead = delegate ()
            {
                TalteBex.Singleton<GameplayManager>.Instance.stage.stageEvent.DeactiveEntitySequence(entityAttacker);
                // Destroy takes effect at the end of the frame, so the position read for the drop
                // below is still valid.
                Object.Destroy(entityAttacker.gameObject);
                entityPlane.minionCount--;

                // Each quarter of the 0 to 1 range picks one pickup: below 0.25 an assault rifle,
                // below 0.5 an RPG, below 0.75 a blast gun, and otherwise a machine gun with its
                // own WeaponStat.
                float randomDrop = Random.Range(0f, 1f);
                if (randomDrop < 0.25f)
                {
                    TalteBex.CacheBehaviourInstance<StageBaseEntity>.Instance.SpawnItemAssultRifle(entityAttacker.transform.position);
                }
                else if (randomDrop < 0.50f)
                {
                    TalteBex.CacheBehaviourInstance<StageBaseEntity>.Instance.SpawnItemRPG(entityAttacker.transform.position);
                }
                else if (randomDrop < 0.75f)
                {
                    TalteBex.CacheBehaviourInstance<StageBaseEntity>.Instance.SpawnItemBlastGun(entityAttacker.transform.position);
                }
                else
                {
                    TalteBex.CacheBehaviourInstance<StageBaseEntity>.Instance.SpawnItemMachineGun(entityAttacker.transform.position, new WeaponStat(15f, 30, 0));
                }
            };
        }
        else
        {
            entityAttacker.onDead = delegate ()
            {
                TalteBex.Singleton<GameplayManager>.Instance.stage.stageEvent.DeactiveEntitySequence(entityAttacker);
                Object.Destroy(entityAttacker.gameObject);
                entityPlane.minionCount--;
            };
        }
        entityAttacker.onSequenceRestart = delegate ()
        {
            TalteBex.Singleton<GameplayManager>.Instance.stage.stageEvent.DeactiveEntitySequence(entityAttacker);
            Object.Destroy(entityAttacker.gameObject);
            // Sets the count to zero rather than decrementing, so it ends at zero however many
            // attackers run this callback on restart.
            entityPlane.minionCount = 0;
        };
        // Callbacks are assigned before InitializeAI and Spawn, so onSpawn is already in place
        // when spawning happens.
        entityAttacker.InitializeAI();
        entityAttacker.Spawn();
        return entityAttacker;
    }
}
