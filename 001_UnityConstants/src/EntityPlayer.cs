/*
 * Player creature with default stat EntityStat(100, 0) and an assignable aim transform.
 */
using UnityEngine;

public class EntityPlayer : EntityCreature
{
    public Transform aimPosition;

    public override EntityStat DefaultEntityStat()
    {
        return new EntityStat(100f, 0f);
    }
}
