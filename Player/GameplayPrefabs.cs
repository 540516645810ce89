/*
 * Builds the placeholder prefabs that the gameplay pools copy. Each factory hands Build.Prefab a
 * setup lambda that adds the entity script and fills its private fields by name through Build.Set.
 * Enemy and Projectile lay down the shared parts (layer, audio sources, hit zones, weapon), so
 * each prefab adds only what differs, and HitZone, Sources and EnemyWeapon are also used by the
 * boss builders. Most roots are deactivated before the prefab is saved, so the pooled copies stay
 * hidden until their owner spawns them. ScreenButton is separate: it forwards a finger's press and
 * release on a screen control to two actions.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using RootMotion.FinalIK;
using Layers = UnityConstants.Layers;

/// <summary>
/// The prefabs the gameplay pools hand out: soldiers of each type, projectiles, weapon pickups,
/// trails and hit effects. Placeholders for the art: blank objects with the colliders, hit zones
/// and values the scripts read.
/// </summary>
public static partial class GameScenes
{
    /// <summary>
    /// What the player's shots and pickups can hit: enemies, shields, props, floor and walls.
    /// </summary>
    const int ShotMask = Layers.EnemyMask | Layers.ObjectMask | Layers.ShieldMask | Layers.FloorMask | Layers.SceneMask;
    /// <summary>
    /// Enemy projectiles stop at the player, props, floor and walls but not at enemies or shields,
    /// so they pass through their own side.
    /// </summary>
    const int EnemyProjectileMask = Layers.PlayerMask | Layers.ObjectMask | Layers.FloorMask | Layers.SceneMask;
    /// <summary>
    /// Explode masks are what a blast reaches. Neither the enemy mask nor the player mask below
    /// includes floor or walls.
    /// </summary>
    const int EnemyExplodeMask = Layers.PlayerMask | Layers.ObjectMask;
    const int PlayerExplodeMask = Layers.EnemyMask | Layers.ObjectMask | Layers.ShieldMask;

    /// <summary>
    /// Makes _count child sources named Sound0, Sound1 and so on. A count of zero gives an empty
    /// array.
    /// </summary>
    static AudioSource[] Sources(Transform _parent, int _count)
    {
        var sources = new AudioSource[_count];
        for (int i = 0; i < _count; i++)
            sources[i] = Build.Add<AudioSource>("Sound" + i, _parent);
        return sources;
    }

    /// <summary>
    /// A collider that takes hits for _entity: a box or, with no size, a sphere of _radius.
    /// </summary>
    static EntityHitEvent HitZone(string _name, Transform _parent, Vector3 _position, EntityCreature _entity, int _layer, float _radius, Vector3 _size = default(Vector3), bool _body = true, bool _weakSpot = false, float _multiplier = 1f)
    {
        GameObject go = Build.Object(_name, _parent, _position, _layer);
        // A size of zero on all three axes picks the sphere, so a caller passes radius 0 with a
        // size to get a box, such as the robot shield's 1 x 1.4 x 0.1 plate.
        if (_size == Vector3.zero)
            go.AddComponent<SphereCollider>().radius = _radius;
        else
            go.AddComponent<BoxCollider>().size = _size;
        var hit = go.AddComponent<EntityHitEvent>();
        hit.entity = _entity;
        // The defaults leave a zone as a body part with multiplier 1. Enemy's head zone passes
        // isBody false, isWeakSpot true and 2f.
        hit.damageMultiplier = _multiplier;
        Build.Set(hit, "isBody", _body);
        Build.Set(hit, "isWeakSpot", _weakSpot);
        return hit;
    }

    /// <summary>
    /// A weapon that deals _damage of _type, with its muzzle point, warning ray and sounds.
    /// </summary>
    static Weapon EnemyWeapon(Transform _parent, Vector3 _position, float _damage, WeaponType _type)
    {
        var weapon = Build.Add<Weapon>("Weapon", _parent, _position);
        // Only the damage is set here; the other two stat values are zero.
        weapon.stat = new WeaponStat(_damage, 0, 0);
        weapon.type = _type;
        weapon.audioClips = new AudioClip[1];
        // Front sits half a metre ahead of the weapon. The warning ray, and the muzzle particles
        // some callers add, hang from it.
        weapon.front = Build.Object("Front", weapon.transform, new Vector3(0f, 0f, 0.5f)).transform;
        var ray = Build.Add<WeaponEnemyRay>("Ray", weapon.front);
        ray.line = ray.gameObject.AddComponent<LineRenderer>();
        // The ray is saved inactive.
        ray.gameObject.SetActive(false);
        weapon.ray = ray;
        return weapon;
    }

    /// <summary>
    /// The parts every soldier has: blank model, sounds, sight and its hit zones, body and head.
    /// </summary>
    static T Enemy<T>(GameObject _root, string _name, float _height, int _clips) where T : EntityEnemy
    {
        _root.layer = Layers.Enemy;
        var enemy = _root.AddComponent<T>();
        enemy.renderObjects = new[] { Build.Object("Model", _root.transform) };
        enemy.audioClips = new AudioClip[_clips];
        enemy.audioSources = Sources(_root.transform, 2);
        // The body box is centred at 55% of the height and is 70% of it tall. For a 1.65 m soldier
        // that is a centre of 0.9075 and a height of 1.155, spanning 0.33 to 1.485. The head
        // sphere (radius 0.2 at 1.65) then covers 1.45 to 1.85.
        var body = HitZone(_name + "Body", _root.transform, new Vector3(0f, _height * 0.55f, 0f), enemy, Layers.Enemy, 0f, new Vector3(0.7f, _height * 0.7f, 0.5f));
        var head = HitZone(_name + "Head", _root.transform, new Vector3(0f, _height, 0f), enemy, Layers.Enemy, 0.2f, default(Vector3), false, true, 2f);
        // The collider order is body first, then head.
        enemy.colliders = new Collider[] { body.GetComponent<Collider>(), head.GetComponent<Collider>() };
        Build.Set(enemy, "sightTransform", Build.Object("Sight", _root.transform, new Vector3(0f, _height, 0f)).transform);
        // Sight looks only for the player layer.
        Build.Set(enemy, "sightMask", (LayerMask)Layers.PlayerMask);
        // The root is deactivated only after every part has been added to it.
        _root.SetActive(false);
        return enemy;
    }

    /// <summary>
    /// The rig child carries both the Animator and Final IK's AimIK, and the soldier script reads
    /// both through the animation component.
    /// </summary>
    static EntityAnimationSoldier SoldierAnimation(Transform _parent)
    {
        var animation = Build.Add<EntityAnimationSoldier>("Rig", _parent);
        Build.Set(animation, "anim", animation.gameObject.AddComponent<Animator>());
        Build.Set(animation, "aimik", animation.gameObject.AddComponent<AimIK>());
        return animation;
    }

    /// <summary>
    /// The assault soldier is the only one given a Hand point; its gun deals 3 damage.
    /// </summary>
    static GameObject SoldierAssault()
    {
        return Build.Prefab("Assault", root =>
        {
            var soldier = Enemy<EntitySoldierAssault>(root, "Assault", 1.65f, 4);
            Build.Set(soldier, "weapon", EnemyWeapon(root.transform, new Vector3(0.2f, 1.3f, 0.3f), 3f, WeaponType.Bullet));
            Build.Set(soldier, "entityAnimation", SoldierAnimation(root.transform));
            Build.Set(soldier, "hand", Build.Object("Hand", root.transform, new Vector3(0.3f, 1.4f, 0f)).transform);
        });
    }

    static GameObject SoldierSniper()
    {
        return Build.Prefab("Sniper", root =>
        {
            // The sniper has the same 1.65 m body as the assault soldier, but its weapon deals 20
            // damage.
            var soldier = Enemy<EntitySoldierSniper>(root, "Sniper", 1.65f, 4);
            Build.Set(soldier, "weapon", EnemyWeapon(root.transform, new Vector3(0.2f, 1.3f, 0.3f), 20f, WeaponType.Bullet));
            Build.Set(soldier, "entityAnimation", SoldierAnimation(root.transform));
        });
    }

    static GameObject SoldierRPG()
    {
        return Build.Prefab("RPGSoldier", root =>
        {
            var soldier = Enemy<EntitySoldierRPG>(root, "RPGSoldier", 1.65f, 4);
            // The RPG soldier's weapon is of the Explosion type, sits higher at 1.5 m, and deals
            // 25 damage.
            Build.Set(soldier, "weapon", EnemyWeapon(root.transform, new Vector3(0.2f, 1.5f, 0.3f), 25f, WeaponType.Explosion));
            Build.Set(soldier, "entityAnimation", SoldierAnimation(root.transform));
        });
    }

    /// <summary>
    /// Floating soldiers drift around their node with a GaussianMovement on the root.
    /// </summary>
    static GaussianMovement Drift(GameObject _root)
    {
        // These defaults hold for floating soldiers. The boss builders' Hover reuses this and
        // overrides only radius and smoothTime.
        var gaussian = _root.AddComponent<GaussianMovement>();
        gaussian.leanPosition = Build.Object("Lean", _root.transform).transform;
        gaussian.radius = 1f;
        gaussian.speed = 1.5f;
        gaussian.quake = 0.5f;
        gaussian.smoothTime = 0.5f;
        gaussian.leanAmount = 10f;
        return gaussian;
    }

    static GameObject SoldierSphere()
    {
        return Build.Prefab("Sphere", root =>
        {
            // The sphere's gun gets a muzzle particle, which the foot soldiers' weapons lack.
            var sphere = Enemy<EntitySoldierSphere>(root, "Sphere", 1.8f, 3);
            Build.Set(sphere, "gaussian", Drift(root));
            Weapon weapon = EnemyWeapon(root.transform, new Vector3(0f, 1.5f, 0.5f), 4f, WeaponType.Bullet);
            weapon.muzzle = Build.Add<ParticleSystem>("Muzzle", weapon.front);
            Build.Set(sphere, "weapon", weapon);
        });
    }

    static GameObject SoldierRobot()
    {
        return Build.Prefab("Robot", root =>
        {
            var robot = Enemy<EntitySoldierRobot>(root, "Robot", 1.8f, 2);
            Build.Set(robot, "gaussian", Drift(root));
            Weapon weapon = EnemyWeapon(root.transform, new Vector3(0f, 1.4f, 0.5f), 4f, WeaponType.Bullet);
            weapon.muzzle = Build.Add<ParticleSystem>("Muzzle", weapon.front);
            Build.Set(robot, "weapon", weapon);
            // The robot's two shields, unlike the tank's, leave damageByPiercing unset.
            var shields = new EntityEnergyShield[2];
            for (int i = 0; i < shields.Length; i++)
            {
                // Each shield turns around the robot; its plate stands a metre out.
                shields[i] = Build.Add<EntityEnergyShield>("Shield" + i, root.transform);
                // The plate stands at chest height on the Shield layer, which both ShotMask and
                // PlayerExplodeMask include, so the player's shots and blasts reach it.
                HitZone("RobotShield", shields[i].transform, new Vector3(0f, 1.2f, 1f), shields[i], Layers.Shield, 0f, new Vector3(1f, 1.4f, 0.1f));
                shields[i].gameObject.SetActive(false);
            }
            Build.Set(robot, "shields", shields);
        });
    }

    /// <summary>
    /// An explosive the player can shoot down: a small hit sphere on the enemy layer.
    /// </summary>
    static T Projectile<T>(GameObject _root, string _name, float _damage, WeaponType _type, int _explodeMask, int _clips, bool _shootable) where T : EntityExplosion
    {
        // The root goes on the enemy layer, which ShotMask includes, so the player's shots can hit
        // any shootable projectile.
        _root.layer = Layers.Enemy;
        var entity = _root.AddComponent<T>();
        entity.audioClips = new AudioClip[_clips];
        entity.audioSources = Sources(_root.transform, 1);
        Build.Set(entity, "weapon", EnemyWeapon(_root.transform, Vector3.zero, _damage, _type));
        Build.Set(entity, "explodeMask", (LayerMask)_explodeMask);
        // Only shootable projectiles get the 0.35 m hit sphere. The player rocket and the napalm
        // pass false, so this method gives them no collider.
        if (_shootable)
            HitZone(_name, _root.transform, Vector3.zero, entity, Layers.Enemy, 0.35f);
        _root.SetActive(false);
        return entity;
    }

    static GameObject PlayerRocket()
    {
        return Build.Prefab("PlayerRocket", root =>
        {
            // The rocket combines the Explosion and Piercing flags, deals 100 damage, collides
            // with ShotMask and blasts only PlayerExplodeMask.
            var rocket = Projectile<EntityPlayerRPG>(root, "PlayerRocket", 100f, WeaponType.Explosion | WeaponType.Piercing, PlayerExplodeMask, 1, false);
            Build.Set(rocket, "collideMask", (LayerMask)ShotMask);
        });
    }

    static GameObject BlastBullet()
    {
        return Build.Prefab("BlastBullet", root =>
        {
            // The blast bullet skips Projectile, so it gets no layer change, no sounds and no hit
            // zone. Its collideMask leaves out floor and walls.
            var bullet = root.AddComponent<EntityPlayerBlastBullet>();
            Build.Set(bullet, "weapon", EnemyWeapon(root.transform, Vector3.zero, 40f, WeaponType.Piercing));
            Build.Set(bullet, "collideMask", (LayerMask)(Layers.EnemyMask | Layers.ObjectMask | Layers.ShieldMask));
            root.SetActive(false);
        });
    }

    static GameObject EnemyRocket()
    {
        return Build.Prefab("EnemyRocket", root =>
        {
            // Only the enemy rocket and the cannon shell get a collideMask here; the bomb, missile
            // and homing sphere set none.
            var rocket = Projectile<EntityEnemyRPG>(root, "EnemyRocket", 25f, WeaponType.Explosion, EnemyExplodeMask, 2, true);
            Build.Set(rocket, "collideMask", (LayerMask)EnemyProjectileMask);
        });
    }

    static GameObject EnemyBomb()
    {
        return Build.Prefab("Bomb", root => Projectile<EntityEnemyBomb>(root, "Bomb", 20f, WeaponType.Explosion, EnemyExplodeMask, 2, true));
    }

    static GameObject Missile()
    {
        return Build.Prefab("Missile", root => Projectile<EntityMissileRocket>(root, "Missile", 20f, WeaponType.Explosion, EnemyExplodeMask, 2, true));
    }

    static GameObject CannonShell()
    {
        return Build.Prefab("CannonShell", root =>
        {
            var shell = Projectile<EntityEnemyCannon>(root, "CannonShell", 10f, WeaponType.Explosion, EnemyExplodeMask, 2, true);
            Build.Set(shell, "collideMask", (LayerMask)EnemyProjectileMask);
        });
    }

    static GameObject HomingSphere()
    {
        return Build.Prefab("HomingSphere", root => Projectile<EntitySphereHomimg>(root, "HomingSphere", 15f, WeaponType.Explosion, EnemyExplodeMask, 2, true));
    }

    /// <summary>
    /// A weapon pickup: a box on the UI layer that a tap collects, with a base and one marked
    /// model for each weapon the stage can hand out.
    /// </summary>
    static GameObject Item()
    {
        return Build.Prefab("Item", root =>
        {
            // The UI layer keeps the pickup out of ShotMask, so the player's shots don't hit it.
            root.layer = Layers.UI;
            var item = root.AddComponent<EntityItem>();
            var box = root.AddComponent<BoxCollider>();
            box.size = new Vector3(0.8f, 0.8f, 0.8f);
            // Names, labels and models are parallel arrays of five, indexed together. Index 0 is
            // the base with an empty label, and 1 to 4 are the weapons.
            var models = new GameObject[5];
            string[] names = { "ItemBase", "ItemAssaultRifle", "ItemRPG", "ItemBlastGun", "ItemMachineGun" };
            string[] labels = { "", "Assault Rifle", "RPG", "Blast Gun", "Machine Gun" };
            for (int i = 0; i < models.Length; i++)
            {
                models[i] = Build.Object(names[i], root.transform);
                models[i].AddComponent<Text>().text = labels[i];
            }
            item.renderObjects = models;
            // The tap area is the same 0.8 m box, and a tap calls OnItemCollected.
            var ui = root.AddComponent<VRUserInterface>();
            ui.colliderArea = box;
            ui.OnTap = new UnityEvent();
            ui.OnTap.AddListener(item.OnItemCollected);
            root.SetActive(false);
        });
    }

    static GameObject Trail(string _name)
    {
        // The LineRenderer goes into the trail's private line field on the same root.
        return Build.Prefab(_name, root => Build.Set(root.AddComponent<BulletTrailEffect>(), "line", root.AddComponent<LineRenderer>()));
    }

    static GameObject Spark(string _name)
    {
        // The particle system sits on the root itself, and ParticleEventElement keeps a reference
        // to it.
        return Build.Prefab(_name, root => root.AddComponent<ParticleEventElement>().particle = root.AddComponent<ParticleSystem>());
    }

    static GameObject Arrow()
    {
        return Build.Prefab("Arrow", root =>
        {
            var arrow = root.AddComponent<WaypointArrow>();
            arrow.trail = root.AddComponent<TrailRenderer>();
            arrow.speed = 6f;
            // A path of its own until an effector hands it one to run along.
            arrow.path = Build.Add<WaypointPath>("Path", root.transform);
            // The two waypoints are the path's own origin and a Tip one metre along its forward
            // axis.
            arrow.path.waypoint.elements = new[] { arrow.path.transform, Build.Object("Tip", arrow.path.transform, new Vector3(0f, 0f, 1f)).transform };
        });
    }

    /// <summary>
    /// A pool in _parent that makes _count copies of _prefab; _onStart for pools that their owner
    /// does not initialize.
    /// </summary>
    static Pool MakePool(string _name, Transform _parent, GameObject _prefab, int _count, bool _onStart = false)
    {
        var pool = Build.Add<Pool>(_name + "Pool", _parent);
        pool.prefab = _prefab;
        pool.count = _count;
        // By default the pool leaves initialization to its owner; pass true only when nothing else
        // will set it up.
        Build.Set(pool, "initOnStart", _onStart);
        return pool;
    }
}

/// <summary>
/// An on-screen control of the phone-screen modes: a finger going down and up on it calls its
/// two actions, as the UI's event triggers do.
/// </summary>
public class ScreenButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Either action may be left null; the handlers check before calling.
    /// </summary>
    public UnityAction onDown;
    public UnityAction onUp;

    /// <summary>
    /// Unity's EventSystem calls these through the pointer interfaces. With no action set, the
    /// press or release is ignored.
    /// </summary>
    public void OnPointerDown(PointerEventData _eventData)
    {
        if (onDown != null)
            onDown();
    }

    public void OnPointerUp(PointerEventData _eventData)
    {
        if (onUp != null)
            onUp();
    }
}
