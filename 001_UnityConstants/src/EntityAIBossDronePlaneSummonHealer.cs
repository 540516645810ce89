/*
 * Summons one sphere healer for the boss and keeps the task running until that healer is gone.
 * SpawnEntityHealer creates the healer at the boss and gives it a move-in point 12 units away in a
 * random horizontal direction. It also wires the spawn, death, restart and despawn callbacks to
 * register or unregister the healer with the stage event and to destroy it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EntityAIBossDronePlaneSummonHealer : EntityAI
{
    private EntitySphereHealer entityHealerPrefab;
    private PlayerController player;
    private ParticleSystem laserBeamTrail;

    public EntityAIBossDronePlaneSummonHealer(EntityEnemy _entity, PlayerController _player, EntitySphereHealer _entityHealerPrefab) : base(_entity)
    {
        entity = _entity;
        player = _player;
        entityHealerPrefab = _entityHealerPrefab;
    }

    public override IEnumerator ExecuteAI()
    {
        if (player.IsDead)
        {
            // interrupt because player dead
            yield break;
        }

        // spawn healer
        EntitySphereHealer healer = SpawnEntityHealer();
        // Unity's overloaded equality makes a destroyed object compare equal to null, so this loop
        // ends shortly after any of the destroying callbacks below has run.
        while (healer != null)
        {
            yield return null;
        }
    }

    private EntitySphereHealer SpawnEntityHealer()
    {
        EntitySphereHealer entityHealer = Object.Instantiate(entityHealerPrefab);
        Vector2 insideCircle = Random.insideUnitCircle;
        // The circle sample is flattened onto the x–z plane and normalized, so only its direction
        // is kept and it is scaled to 12 units.
        Vector3 moveInOffset = new Vector3(insideCircle.x, 0, insideCircle.y).normalized * 12f;
        entityHealer.Set(entity, TalteBex.Singleton<GameplayManager>.Instance.bulletTrail.GetCustomParticle(3), entity.transform.position, entity.transform.position + moveInOffset, TalteBex.CacheBehaviourInstance<StageCustomEntity>.Instance.customPosition[0].position, 500f, 5f, 500f);
        entityHealer.onSpawn = delegate ()
        {
            TalteBex.Singleton<GameplayManager>.Instance.stage.stageEvent.ActiveEntitySequence(entityHealer);
        };
        entityHealer.onDead = delegate ()
        {
            TalteBex.Singleton<GameplayManager>.Instance.stage.stageEvent.DeactiveEntitySequence(entityHealer);
            Object.Destroy(entityHealer.gameObject);
        };
        entityHealer.onSequenceRestart = delegate ()
        {
            TalteBex.Singleton<GameplayManager>.Instance.stage.stageEvent.DeactiveEntitySequence(entityHealer);
            Object.Destroy(entityHealer.gameObject);
        };
        // Despawn is handled like death: the healer is unregistered and destroyed, with no drop or
        // counter.
        entityHealer.onDespawn = delegate ()
        {
            TalteBex.Singleton<GameplayManager>.Instance.stage.stageEvent.DeactiveEntitySequence(entityHealer);
            Object.Destroy(entityHealer.gameObject);
        };
        entityHealer.InitializeAI();
        entityHealer.Spawn();
        return entityHealer;
    }
}
