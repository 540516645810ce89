/*
 * Sends the entity toward one fixed node by giving the node's position to the gaussian movement,
 * then waits MoveTime seconds. It does nothing, and does not wait, when the shared
 * EntityAIGaussianMove already reports that same node.
 */
using UnityEngine;
using System.Collections;

public class EntityAISphereMoveToNode : EntityAI
{
    private EntityAIGaussianMove aiMove;
    private StageNodeAI node;
    private StageNodeAI nextNode;
    private Transform look;
    private GaussianMovement gaussian;
    private float moveTime = 3f;

    public EntityAISphereMoveToNode(EntityEnemy _entity, EntityAIGaussianMove _aiMove, GaussianMovement _gaussian, StageNodeAI _node,
        Transform _look = null, float _moveTime = 3f) : base (_entity)
    {
        entity = _entity;
        aiMove = _aiMove;
        gaussian = _gaussian;
        node = _node;
        look = _look;
        moveTime = _moveTime;
    }

    /// <summary>
    /// Seconds waited after the target is set; negative values clamp to 0. Arrival at the node is
    /// not checked.
    /// </summary>
    public float MoveTime
    {
        get
        {
            return moveTime;
        }
        set
        {
            moveTime = value;
            if (moveTime < 0f)
                moveTime = 0f;
        }
    }

    public override IEnumerator ExecuteAI()
    {
        // don't move to same node.
        if (node == aiMove.Node)
            yield break;
        // Only the target is set here; the travel itself is left to the gaussian movement while
        // this coroutine just waits.
        gaussian.SetPosition(node.transform.position);
        yield return new WaitForSeconds(moveTime);
        yield break;
    }
}
