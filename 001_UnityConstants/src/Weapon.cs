using System;
using UnityEngine;

/// <summary>
/// Base weapon: ammo checks, the default stat and aiming the muzzle point.
/// </summary>
public class Weapon : RenderBase
{
    public ParticleSystem muzzle;

    public EntityBase entity;
    public WeaponStat stat;
    /// <summary>
    /// The front of weapon for instantiate decal to.
    /// </summary>
    public Transform front;
    /// <summary>
    /// The result hit bullet object.
    /// </summary>
    public BulletHitPoint hit;
    public WeaponEnemyRay ray;

    [EnumFlag]
    public WeaponType type;

    #region Validators
    /// <summary>
    /// Determine shootable bullet.
    /// </summary>
    /// <returns>
    /// Returns <c>true</c> if this instance can shoot; otherwise, <c>false</c>.
    /// </returns>
    public bool CanShoot()
    {
        // Ammo is the loaded count and Magazine is the spare reserve.
        return stat.Ammo > 0;
    }

    /// <summary>
    /// Determine reloadable bullet.
    /// </summary>
    /// <returns>
    /// Returns <c>true</c> if this instance can reload; otherwise, <c>false</c>.
    /// </returns>
    public bool CanReload()
    {
        // Reload needs a missing round and at least one spare round.
        return stat.Ammo < stat.MaxAmmo && stat.Magazine > 0;
    }

    /// <summary>
    /// Determine out of ammunation.
    /// </summary>
    /// <returns>
    /// Returns <c>true</c> if this instance is out of ammo; otherwise, <c>false</c>.
    /// </returns>
    public bool IsOutOfAmmo()
    {
        // Out of ammo only when both loaded and spare counts are zero.
        return stat.Ammo.Equals(0) && stat.Magazine.Equals(0);
    }
    #endregion

    /// <summary>
    /// Gets the default weapon stat.
    /// </summary>
    /// <returns>The default weapon stat.</returns>
    public virtual WeaponStat DefaultWeaponStat()
    {
        // The base weapon has all-zero stats; subclasses override this.
        return new WeaponStat(0.0f, 0, 0, 0, 0);
    }

    /// <summary>
    /// Rotate the weapon to target.
    /// </summary>
    /// <param name="_position">Position.</param>
    public void Look(Vector3 _position)
    {
        front.LookAt(_position);
    }
}

[Serializable]
public struct WeaponStat
{
    [SerializeField]
    float damage;
    [SerializeField]
    int ammo;
    [SerializeField]
    int magazine;
    [SerializeField]
    int maxAmmo;
    [SerializeField]
    int maxMagazine;

    /// <summary>
    /// Maximums are taken as given; the starting values are not clamped to them.
    /// </summary>
    public WeaponStat(float _damage, int _ammo, int _magazine, int _maxammo, int _maxmagazine)
    {
        damage = _damage;
        ammo = _ammo;
        magazine = _magazine;
        maxAmmo = _maxammo;
        maxMagazine = _maxmagazine;
    }

    /// <summary>
    /// This overload treats the starting counts as the maximums.
    /// </summary>
    public WeaponStat(float _damage, int _ammo, int _magazine)
    {
        damage = _damage;
        ammo = _ammo;
        magazine = _magazine;
        maxAmmo = _ammo;
        maxMagazine = _magazine;
    }

    public float Damage
    {
        get { return damage; }
        set { damage = value; }
    }

    public int Ammo
    {
        get { return ammo; }
        // Setters cap at the maximum but not at zero; the caller keeps values non-negative.
        set 
        {
            ammo = value;
            if (ammo > maxAmmo)
            {
                ammo = maxAmmo;
            }
        }
    }

    public int Magazine
    {
        get { return magazine; }
        set 
        {
            magazine = value;
            if (magazine > maxMagazine)
            {
                magazine = maxMagazine;
            }
        }
    }

    public int MaxAmmo
    {
        get { return maxAmmo; }
        set { maxAmmo = value; }
    }

    public int MaxMagazine
    {
        get { return maxMagazine; }
        set { maxMagazine = value; }
    }
}
