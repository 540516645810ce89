/*
 * Runs a move AI and a shoot AI side by side as separate coroutines on the entity, and completes
 * only once both have reported done.
 */
using System.Collections;

public class EntityAIBossTankMoveShoot : EntityAI
{
    private EntityAIBossTankMove aiMove;
    private EntityAI aiShoot;

    public EntityAIBossTankMoveShoot(EntityEnemy _entity, EntityAIBossTankMove _aiMove, EntityAI _aiShoot) : base(_entity)
    {
        entity = _entity;
        aiMove = _aiMove;
        aiShoot = _aiShoot;
    }

    public override IEnumerator ExecuteAI()
    {
        bool isMoveDone = false;
        bool isShootDone = false;
        entity.StartCoroutine(ExecuteParallelAI(aiMove, (x) =>
        {
            isMoveDone = x;
        }));
        entity.StartCoroutine(ExecuteParallelAI(aiShoot, (x) =>
        {
            isShootDone = x;
        }));
        // The flags change only inside the ExecuteParallelAI callbacks; the loop checks them once
        // per frame until both are true.
        while (!isMoveDone || !isShootDone)
        {
            yield return null;
        }
        yield break;
    }
}
