/*
 * Manages the player's five weapon slots. Initialize binds each weapon to the player and makes the
 * four non-pistol weapons fall back to the pistol when out of ammo. SetWeapon switches to or
 * refills a weapon, and Update decays aim shake and refreshes the ammo label when ammo changes.
 * Shake grows with each shot up to the weapon's max and falls back toward its min at its speed;
 * PlayerController reads it through ShakeAmount as ray spread. Battle state is remembered, so a
 * newly selected weapon receives it.
 */
using UnityEngine;
using TalteBex;
using System;
using UnityEngine.UI;

[Serializable]
public class PlayerWeaponSettings
{
    public WeaponPlayer weapon;
    public Vector3 offset;
}

/// <summary>
/// Aim shake limits for one weapon: min is the resting value, max the ceiling, speed the decay per
/// second, and shake the rise per shot.
/// </summary>
[Serializable]
public struct WeaponPlayerAimProperty
{

    public float min;
    public float max;
    public float speed;
    public float shake;

    public WeaponPlayerAimProperty(float _min, float _max, float _speed, float _shake)
    {
        this.min = _min;
        this.max = _max;
        this.speed = _speed;
        this.shake = _shake;
    }

}

public class PlayerWeapon : CacheBehaviour
{

    public WeaponPlayer currentWeapon;
    [SerializeField] private VRGameplayAim aim;
    /// <summary>
    /// Until a weapon is set, shake stays at 0, with no growth or decay.
    /// </summary>
    private WeaponPlayerAimProperty aimProperty = new WeaponPlayerAimProperty(0f, 1f, 0f, 0f);
    private float currentShakeAmount;

    public PlayerWeaponSettings Pistol;
    public PlayerWeaponSettings AssultRifle;
    public PlayerWeaponSettings RPG;
    public PlayerWeaponSettings BlastGun;
    public PlayerWeaponSettings MachineGun;

    public float ShakeAmount
    {
        get
        {
            return currentShakeAmount / 100f;
        }
    }

    private bool battleState;
    /// <summary>
    /// Last ammo value seen by Update; starting at 0 means a first weapon holding ammo refreshes
    /// the label on the first frame.
    /// </summary>
    private int cacheAmmo = 0;

    public void Initialize(PlayerController _player)
    {
        Pistol.weapon.entity = _player;
        AssultRifle.weapon.entity = _player;
        RPG.weapon.entity = _player;
        BlastGun.weapon.entity = _player;
        MachineGun.weapon.entity = _player;
        AssultRifle.weapon.onOutOfAmmo = () => SetWeapon(Pistol.weapon);
        RPG.weapon.onOutOfAmmo = () => SetWeapon(Pistol.weapon);
        BlastGun.weapon.onOutOfAmmo = () => SetWeapon(Pistol.weapon);
        MachineGun.weapon.onOutOfAmmo = () => SetWeapon(Pistol.weapon);
    }

    public void SetWeapon(WeaponPlayer _weapon)
    {
        SetWeapon(_weapon, _weapon.DefaultWeaponStat());
    }

    public void SetWeapon(WeaponPlayer _weapon, WeaponStat _stat)
    {
        // Selecting the weapon already held sets its ammo to the new Ammo and adds the magazines;
        // for example, 3 held plus 2 gives 5.
        if (currentWeapon == _weapon)
        {
            currentWeapon.stat.Ammo = _stat.Ammo;
            currentWeapon.stat.Magazine += _stat.Magazine;
        }
        else
        {
            // Switching stops the old weapon, installs the new stat, and resets shake to the new
            // weapon's minimum.
            if (currentWeapon != null)
            {
                this.currentWeapon.Disable();
                this.currentWeapon.ForceStopWeaponAction();
            }

            this.currentWeapon = _weapon;
            this.currentWeapon.Enable();
            this.currentWeapon.stat = _stat;
            this.currentWeapon.ForceStopWeaponAction();
            this.currentWeapon.Pickup();

            this.aimProperty = currentWeapon.GetAimProperty();
            this.currentShakeAmount = aimProperty.min;
        }

        // Both paths play sound 0, reapply the stored battle state and refresh the label.
        this.currentWeapon.PlaySound(0);
        this.currentWeapon.ActiveBattleState(battleState);
        UpdateAmmoLabel();
    }

    public void SetBattleState(bool _state)
    {
        // Stored even with no weapon, so the next SetWeapon applies it.
        battleState = _state;
        if (currentWeapon != null)
        {
            this.currentWeapon.ActiveBattleState(battleState);
        }
    }

    public void ActiveWeapon()
    {
        gameObject.SetActive(true);
        // Resetting shake here means the first shot after a respawn starts at the resting spread.
        this.currentShakeAmount = aimProperty.min;
        this.currentWeapon.ForceStopWeaponAction();
    }

    public void DeactiveWeapon()
    {
        gameObject.SetActive(false);
        this.currentShakeAmount = aimProperty.min;
    }

    public void Shake()
    {
        this.currentShakeAmount += aimProperty.shake;
        if (this.currentShakeAmount > aimProperty.max)
            this.currentShakeAmount = aimProperty.max;
    }

    public void Hit()
    {
        this.aim.Hit();
    }

    void Update()
    {
        if (currentWeapon == null)
            return;

        // Example: shake 8, min 2, speed 10 falls to 3 after 0.5 s and never goes below 2.
        this.currentShakeAmount -= Time.deltaTime * aimProperty.speed;
        if (this.currentShakeAmount < aimProperty.min)
            this.currentShakeAmount = aimProperty.min;

        this.aim.Shake = this.currentShakeAmount;

        if (cacheAmmo != currentWeapon.stat.Ammo)
        {
            cacheAmmo = currentWeapon.stat.Ammo;
            UpdateAmmoLabel();
        }
    }

    public void UpdateAmmoLabel()
    {
        // Integer division sets the low-ammo threshold; for example, MaxAmmo 30 turns the label
        // negative at 7 or fewer.
        if (currentWeapon.stat.Ammo <= currentWeapon.stat.MaxAmmo / 4)
        {
            currentWeapon.ammoUI.color = GameOption.ColorNegativeText;
            currentWeapon.ammoUIShadow.effectColor = GameOption.ColorNegativeShadow;
        }
        else
        {
            currentWeapon.ammoUI.color = GameOption.ColorPositiveText;
            currentWeapon.ammoUIShadow.effectColor = GameOption.ColorPositiveShadow;
        }
        if (currentWeapon.IsInfiniteAmmo)
        {
            currentWeapon.ammoUI.text = string.Format("{0}/-", currentWeapon.stat.Ammo);
        }
        else
        {
            currentWeapon.ammoUI.text = string.Format("{0}/{1}", currentWeapon.stat.Ammo, currentWeapon.stat.Magazine);
        }
        // At zero ammo, the count text is replaced by EMPTY when no magazines remain, or by RELOAD
        // otherwise.
        if (currentWeapon.stat.Ammo == 0)
        {
            if (currentWeapon.stat.Magazine == 0)
            {
                currentWeapon.ammoUI.text = "EMPTY";
            }
            else
            {
                currentWeapon.ammoUI.text = "RELOAD";
            }
        }
    }

}
