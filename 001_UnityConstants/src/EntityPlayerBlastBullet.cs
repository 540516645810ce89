/*
 * A hitscan player shot with no flight over time. Launch places the object and turns it toward the
 * target, then immediately sweeps a capsule of radius RADIUS for LENGTH units along its forward
 * direction against collideMask. Each hit takes damage from the serialized weapon if its collider
 * carries an EntityHitEvent that is flagged IsBody and whose entity is alive and is not this one.
 */
using UnityEngine;

public class EntityPlayerBlastBullet : EntityBase
{
    /// <summary>
    /// How long raycast go for?
    /// </summary>
    private const float LENGTH = 50f;

    /// <summary>
    /// How big the radius of raycast.
    /// </summary>
    private const float RADIUS = 1f;

    /// <summary>
    /// How fast the bullet move.
    /// </summary>
    private const float ACCELERATION = 1f;

    [SerializeField]
    private Weapon weapon;
    [SerializeField]
    private LayerMask collideMask;

    private Ray ray;
    private RaycastHit[] hits;

    public void Launch(Vector3 _from, Vector3 _to)
    {
        transform.position = _from;
        Vector3 direction = _to - transform.position;
        transform.rotation = Quaternion.LookRotation(direction);
        Ignite();
    }

    private void Ignite()
    {
        hits = Physics.CapsuleCastAll(transform.position, transform.position + Vector3.forward, RADIUS, transform.forward, LENGTH, collideMask);
        for (int i = 0; i < hits.Length; i++)
        {
            var hitEvent = hits[i].transform.GetComponent<EntityHitEvent>();
            if (hitEvent != null && hitEvent.entity != this && !hitEvent.entity.IsDead)
            {
                if (hitEvent.IsBody)
                    hitEvent.DealDamage(this, weapon);
            }
        }
    }
}
