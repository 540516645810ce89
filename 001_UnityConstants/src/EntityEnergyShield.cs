/*
 * An energy shield that spins about its local Y axis and can be limited to damage from piercing
 * weapons. Active and Deactive toggle the GameObject and the component together, and do nothing
 * when already in that state. Death deactivates the shield.
 */
using UnityEngine;

public class EntityEnergyShield : EntityCreature
{
    public float currentAngle;
    public bool damageByPiercing;

    private Transform target;
    private Vector3 euler;
    private bool isActive;
    public float speed = 30f;

    public bool IsActive
    {
        get { return isActive; }
    }

    public void SetTarget(Transform _target)
    {
        target = _target;
    }

    public void ResetStat()
    {
        // Restores the 100 health from GetDefaultStat.
        stat = GetDefaultStat();
    }

    public void Active()
    {
        if (isActive)
            return;
        gameObject.SetActive(true);
        isActive = true;
        enabled = true;
    }

    public void Deactive()
    {
        if (!isActive)
            return;
        gameObject.SetActive(false);
        isActive = false;
        enabled = false;
    }

    public override void DealDamage(EntityBase _entity, Weapon _weapon, float _damageMultiplier)
    {
        if (damageByPiercing)
        {
            if ((_weapon.type & WeaponType.Piercing) == WeaponType.Piercing)
            {
                base.DealDamage(_entity, _weapon, _damageMultiplier);
            }
        }
        else
        {
            base.DealDamage(_entity, _weapon, _damageMultiplier);
        }
    }

    public static EntityStat GetDefaultStat()
    {
        return new EntityStat(100f, 0f);
    }

    public override void OnEntityDead()
    {
        Deactive();
        base.OnEntityDead();
    }

    private void Update()
    {
        euler = transform.localEulerAngles;
        // The angle advances by speed degrees per second and wraps at 360, while the x and z
        // angles are kept. At the default 30, the shield turns once every 12 s.
        currentAngle += speed * Time.deltaTime;
        currentAngle %= 360f;
        euler.y = currentAngle;
        transform.localEulerAngles = euler;
    }
}
