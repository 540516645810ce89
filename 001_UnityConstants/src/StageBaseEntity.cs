/*
 * Spawns pooled projectiles, enemies and weapon pickups. Awake initializes every pool and turns
 * this component off. Each spawn method picks an object from a pool, activates it and gets its
 * entity component. It then attaches a callback that deactivates the object when it explodes, is
 * disabled or is collected, and finally launches or places it. The entity is returned so callers
 * can keep working with it. Some projectiles also keep bullet time state balanced by registering
 * on spawn and releasing in that callback.
 */
using UnityEngine;
using TalteBex;

public class StageBaseEntity : CacheBehaviourInstance<StageBaseEntity> {

    /// <summary>
    /// Pickups are raised one unit above the given position: (2, 0, 5) becomes (2, 1, 5).
    /// </summary>
    static Vector3 ITEM_OFFSET = new Vector3(0, 1, 0);
    
    [Header("Pool Entity")]
    public Pool poolPlayerRPG;
    public Pool poolPlayerBlastGun;
    public Pool poolEnemyRPG;
    public Pool poolEnemyBomb;
    public Pool poolSoldierAssult;
    public Pool poolSoldierSniper;
    public Pool poolSoldierRPG;
    public Pool poolSoldierSphere;
    public Pool poolSoldierRobot;
    public Pool poolItem;
    public Pool poolMissileRocket;
    public Pool poolCannon;
    public Pool poolSphereHoming;

    void Awake() {
        // Awake runs before other objects' Start, so the pools are ready for spawns made from then
        // on.
        enabled = false;
        poolPlayerRPG.Initialize();
        poolPlayerBlastGun.Initialize();
        poolEnemyRPG.Initialize();
        poolEnemyBomb.Initialize();
        poolSoldierAssult.Initialize();
        poolSoldierSniper.Initialize();
        poolSoldierRPG.Initialize();
        poolSoldierSphere.Initialize();
        poolSoldierRobot.Initialize();
        poolItem.Initialize();
        poolMissileRocket.Initialize();
        poolCannon.Initialize();
        poolSphereHoming.Initialize();
    }

    // ------------ Stage Entity Activator ------------

    public EntityPlayerRPG ShootPlayerRPG(Vector3 _from, Vector3 _to) {
        // The object is activated before Launch so the entity runs on an active GameObject. The
        // callback is assigned with =, which replaces any handler left from this pooled object's
        // earlier use.
        GameObject pick = poolPlayerRPG.Pick();
        pick.SetActive(true);
        EntityPlayerRPG entity = pick.GetComponent<EntityPlayerRPG>();
        entity.onExplode = delegate() {
            pick.SetActive(false);
        };
        entity.Launch(_from, _to);
        return entity;
    }
    
    public EntityPlayerBlastBullet ShootPlayerBlastGun(Vector3 _from, Vector3 _to) {
        GameObject pick = poolPlayerBlastGun.Pick();
        pick.SetActive(true);
        EntityPlayerBlastBullet entity = pick.GetComponent<EntityPlayerBlastBullet>();
        // Blast bullets are released through onDisable rather than onExplode.
        entity.onDisable = delegate() {
            pick.SetActive(false);
        };
        entity.Launch(_from, _to);
        return entity;
    }

    public EntityEnemyBomb ThrowEnemyBomb(Vector3 _fromPos, Vector3 _toPos) {
        GameObject pick = poolEnemyBomb.Pick();
        pick.SetActive(true);
        EntityEnemyBomb entity = pick.GetComponent<EntityEnemyBomb>();
        // The bomb is registered with bullet time for 5 before it is thrown and removed in its
        // explode callback, so each thrown bomb must explode once to be released.
        Singleton<GameplayManager>.Instance.bulletTime.ActiveBulletTimeObject(entity, 5f);
        entity.onExplode = delegate() {
            pick.SetActive(false);
            Singleton<GameplayManager>.Instance.bulletTime.DeactiveBulletTimeObject(entity);
        };
        entity.Throw(_fromPos, _toPos);
        return entity;
    }

    public EntityEnemyRPG ShootEnemyRPG(Vector3 _from, Vector3 _to) {
        GameObject pick = poolEnemyRPG.Pick();
        pick.SetActive(true);
        EntityEnemyRPG entity = pick.GetComponent<EntityEnemyRPG>();
        entity.onExplode = delegate() {
            pick.SetActive(false);
        };
        entity.Launch(_from, _to);
        return entity;
    }

    public EntityMissileRocket LaunchRocketMissileBoss(Vector3 _position, Quaternion _rotation, Transform _target) {
        GameObject pick = poolMissileRocket.Pick();
        pick.SetActive(true);
        EntityMissileRocket entity = pick.GetComponent<EntityMissileRocket>();
        // The static BulletTimeCount goes up once per launch and down in the explode callback, so
        // it stays balanced only if onExplode fires exactly once per missile.
        BulletTimeManager.BulletTimeCount++;
        entity.onExplode = delegate () {
            pick.SetActive(false);
            BulletTimeManager.BulletTimeCount--;
        };
        entity.Launch(_position, _rotation, _target);
        return entity;
    }

    public EntityEnemyCannon LaunchCannonBoss(Vector3 _from, Vector3 _to) {
        GameObject pick = poolCannon.Pick();
        pick.SetActive(true);
        EntityEnemyCannon entity = pick.GetComponent<EntityEnemyCannon>();
        // Same counting as the rocket missile: one increment here and one decrement when the
        // cannon explodes.
        BulletTimeManager.BulletTimeCount++;
        entity.onExplode = delegate () {
            pick.SetActive(false);
            BulletTimeManager.BulletTimeCount--;
        };
        entity.Launch(_from, _to);
        return entity;
    }

    public EntitySphereHomimg LaunchSphereHoming(Vector3 _from, Transform _target) {
        GameObject pick = poolSphereHoming.Pick();
        pick.SetActive(true);
        EntitySphereHomimg entity = pick.GetComponent<EntitySphereHomimg>();
        entity.onExplode = delegate () {
            pick.SetActive(false);
        };
        // The middle point is three units above the start: from (0, 0, 0) it is (0, 3, 0).
        entity.Launch(_from, _from + (Vector3.up * 3), _target);
        return entity;
    }

    public EntityItem SpawnItemAssultRifle(Vector3 _position) {
        GameObject pick = poolItem.Pick();
        pick.SetActive(true);
        EntityItem entity = pick.GetComponent<EntityItem>();
        entity.Disable();
        // Index 0 and the weapon's own index are switched on after Disable. The indices used here
        // are 1 for the assault rifle, 2 for the RPG, 3 for the blast gun and 4 for the machine
        // gun.
        entity.SetActiveObject(0, true);
        entity.SetActiveObject(1, true);
        // On pickup the weapon is set, the item visuals are turned off, the object is deactivated
        // and OnScoreUpdate runs, in that order.
        entity.onCollected = delegate() {
            // The player and its weapon are looked up when the item is collected, not when it
            // spawns, so they reflect the state at pickup time.
            PlayerWeapon playerWeapon = Singleton<GameplayManager>.Instance.player.playerWeapon;
            playerWeapon.SetWeapon(playerWeapon.AssultRifle.weapon);
            entity.Disable();
            pick.SetActive(false);
            entity.OnScoreUpdate();
        };
        entity.transform.position = _position + ITEM_OFFSET;
        return entity;
    }

    /// <summary>
    /// Same as the overload above, but the callback captures _stat and passes it to SetWeapon.
    /// </summary>
    public EntityItem SpawnItemAssultRifle(Vector3 _position, WeaponStat _stat) {
        GameObject pick = poolItem.Pick();
        pick.SetActive(true);
        EntityItem entity = pick.GetComponent<EntityItem>();
        entity.Disable();
        entity.SetActiveObject(0, true);
        entity.SetActiveObject(1, true);
        entity.onCollected = delegate () {
            PlayerWeapon playerWeapon = Singleton<GameplayManager>.Instance.player.playerWeapon;
            playerWeapon.SetWeapon(playerWeapon.AssultRifle.weapon, _stat);
            entity.Disable();
            pick.SetActive(false);
            entity.OnScoreUpdate();
        };
        entity.transform.position = _position + ITEM_OFFSET;
        return entity;
    }

    public EntityItem SpawnItemRPG(Vector3 _position) {
        GameObject pick = poolItem.Pick();
        pick.SetActive(true);
        EntityItem entity = pick.GetComponent<EntityItem>();
        entity.Disable();
        entity.SetActiveObject(0, true);
        entity.SetActiveObject(2, true);
        entity.onCollected = delegate () {
            PlayerWeapon playerWeapon = Singleton<GameplayManager>.Instance.player.playerWeapon;
            playerWeapon.SetWeapon(playerWeapon.RPG.weapon);
            entity.Disable();
            pick.SetActive(false);
            entity.OnScoreUpdate();
        };
        entity.transform.position = _position + ITEM_OFFSET;
        return entity;
    }

    /// <summary>
    /// _stat is captured by the collect callback, so the stat given at spawn is the one applied at
    /// pickup.
    /// </summary>
    public EntityItem SpawnItemRPG(Vector3 _position, WeaponStat _stat) {
        GameObject pick = poolItem.Pick();
        pick.SetActive(true);
        EntityItem entity = pick.GetComponent<EntityItem>();
        entity.Disable();
        entity.SetActiveObject(0, true);
        entity.SetActiveObject(2, true);
        entity.onCollected = delegate () {
            PlayerWeapon playerWeapon = Singleton<GameplayManager>.Instance.player.playerWeapon;
            playerWeapon.SetWeapon(playerWeapon.RPG.weapon, _stat);
            entity.Disable();
            pick.SetActive(false);
        };
        entity.transform.position = _position + ITEM_OFFSET;
        return entity;
    }

    public EntityItem SpawnItemBlastGun(Vector3 _position) {
        GameObject pick = poolItem.Pick();
        pick.SetActive(true);
        EntityItem entity = pick.GetComponent<EntityItem>();
        entity.Disable();
        entity.SetActiveObject(0, true);
        entity.SetActiveObject(3, true);
        entity.onCollected = delegate () {
            PlayerWeapon playerWeapon = Singleton<GameplayManager>.Instance.player.playerWeapon;
            playerWeapon.SetWeapon(playerWeapon.BlastGun.weapon);
            entity.Disable();
            pick.SetActive(false);
            entity.OnScoreUpdate();
        };
        entity.transform.position = _position + ITEM_OFFSET;
        return entity;
    }

    public EntityItem SpawnItemBlastGun(Vector3 _position, WeaponStat _stat) {
        GameObject pick = poolItem.Pick();
        pick.SetActive(true);
        EntityItem entity = pick.GetComponent<EntityItem>();
        entity.Disable();
        entity.SetActiveObject(0, true);
        entity.SetActiveObject(3, true);
        entity.onCollected = delegate () {
            PlayerWeapon playerWeapon = Singleton<GameplayManager>.Instance.player.playerWeapon;
            playerWeapon.SetWeapon(playerWeapon.BlastGun.weapon, _stat);
            entity.Disable();
            pick.SetActive(false);
        };
        entity.transform.position = _position + ITEM_OFFSET;
        return entity;
    }

    public EntityItem SpawnItemMachineGun(Vector3 _position) {
        GameObject pick = poolItem.Pick();
        pick.SetActive(true);
        EntityItem entity = pick.GetComponent<EntityItem>();
        entity.Disable();
        entity.SetActiveObject(0, true);
        entity.SetActiveObject(4, true);
        entity.onCollected = delegate () {
            PlayerWeapon playerWeapon = Singleton<GameplayManager>.Instance.player.playerWeapon;
            playerWeapon.SetWeapon(playerWeapon.MachineGun.weapon);
            entity.Disable();
            pick.SetActive(false);
            entity.OnScoreUpdate();
        };
        entity.transform.position = _position + ITEM_OFFSET;
        return entity;
    }

    public EntityItem SpawnItemMachineGun(Vector3 _position, WeaponStat _stat) {
        GameObject pick = poolItem.Pick();
        pick.SetActive(true);
        EntityItem entity = pick.GetComponent<EntityItem>();
        entity.Disable();
        entity.SetActiveObject(0, true);
        entity.SetActiveObject(4, true);
        entity.onCollected = delegate () {
            PlayerWeapon playerWeapon = Singleton<GameplayManager>.Instance.player.playerWeapon;
            playerWeapon.SetWeapon(playerWeapon.MachineGun.weapon, _stat);
            entity.Disable();
            pick.SetActive(false);
        };
        entity.transform.position = _position + ITEM_OFFSET;
        return entity;
    }

    /// <summary>
    /// The enemy getters only take a typed component from the pool; they neither call SetActive nor
    /// attach callbacks here, so the caller handles activation and release.
    /// </summary>
    public EntitySoldierAssault GetEnemySodierAssult() {
        return poolSoldierAssult.Pick<EntitySoldierAssault>();
    }

    public EntitySoldierSniper GetEnemySodierSniper() {
        return poolSoldierSniper.Pick<EntitySoldierSniper>();
    }

    public EntitySoldierRPG GetEnemySodierRPG() {
        return poolSoldierRPG.Pick<EntitySoldierRPG>();
    }

    public EntitySoldierSphere GetEnemySodierSphere() {
        return poolSoldierSphere.Pick<EntitySoldierSphere>();
    }

    public EntitySoldierRobot GetEnemySodierRobot() {
        return poolSoldierRobot.Pick<EntitySoldierRobot>();
    }

    /// <summary>
    /// insideUnitSphere gives a point within a unit sphere, so the offset spreads over all three
    /// axes and is at most radius long.
    /// </summary>
    Vector3 RandomInCircle(Vector3 vector, float radius) {
        return vector + Random.insideUnitSphere * radius;
    }

}
