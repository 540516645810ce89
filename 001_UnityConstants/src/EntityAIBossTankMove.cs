/*
 * Drives the boss tank along a chain of stage nodes as a coroutine. For each node picked by
 * Choose, it turns in place over one second to face the node, keeping only the horizontal heading.
 * It then moves toward the node at MoveSpeed and snaps onto it. The chain continues only while the
 * reached node is a checkpoint, and the tractor animation and the sound on slot 2 bracket the
 * whole move.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EntityAIBossTankMove : EntityAI
{
    private float moveSpeed = 6f;
    private StageNodeAI path;
    private StageNodeAI nextPath;
    private Transform look;

    public EntityAIBossTankMove(EntityEnemy _entity, StageNodeAI _path) : base(_entity)
    {
        entity = _entity;
        path = _path;
    }

    public float MoveSpeed
    {
        get { return moveSpeed; }
        set
        {
            moveSpeed = value;
            if(moveSpeed < 0f)
            {
                moveSpeed = 0f;
            }
        }
    }

    public override IEnumerator ExecuteAI()
    {
        if (path == null)
        {
            yield break;
        }
        float lerp = 0f;
        float time = 0f;
        nextPath = path.Choose();
        entity.animator.SetTrigger("TractorOn");
        entity.PlaySound(entity.audioClips[0], 2);
        while (true)
        {
            // path is a field, so the last node reached is where the next run starts; if Choose
            // returned null, path stays null and the next run ends at the first check.
            path = nextPath;
            if (path == null)
            {
                break;
            }
            Quaternion rotation = entity.transform.rotation;
            Vector3 targetPos = path.transform.position;
            lerp = 0f;
            time = 0f;
            while (lerp < 1)
            {
                time += Time.deltaTime;
                // Dividing by 1 makes the turn last one second regardless of the angle or
                // MoveSpeed.
                lerp = time / 1f;
                Quaternion lookRotation = Quaternion.LookRotation(targetPos - entity.transform.position);
                Vector3 euler = lookRotation.eulerAngles;
                euler.x = 0f;
                lookRotation = Quaternion.Euler(euler);
                entity.transform.rotation = Quaternion.Lerp(rotation, lookRotation, lerp);
                yield return null;
            }
            while (Vector3.Distance(entity.transform.position, targetPos) > 0.01f)
            {
                // For example, at MoveSpeed 6 a node 12 units away takes about two seconds to
                // reach.
                entity.transform.position = Vector3.MoveTowards(entity.transform.position, targetPos, moveSpeed * Time.deltaTime);
                yield return null;
            }
            entity.transform.position = targetPos;
            if (path.IsCheckpoint)
            {
                nextPath = path.Choose();
            }
            else
            {
                break;
            }
        }
        entity.animator.SetTrigger("TractorOff");
        entity.StopSound(2);
    }
}
