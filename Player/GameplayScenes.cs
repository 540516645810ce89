/*
 * Assembles the gameplay scenes in code. CoreGame builds what every stage shares: the camera rig,
 * the player with its weapons, the gameplay manager with its stat and bullet-time parts, the trail
 * and entity pools, the UI panels, the view effects and the phone controls. Each StageNScene calls
 * StageScene with its number and the scene that follows it; StageScene registers the stage
 * prefabs, then adds a GameplayInitializer and a floor. Order matters in CoreGame: Player must run
 * before Effects and PhoneControls, since those write to the player weapon and the player that
 * Player creates. Pools come from MakePool or from EffectPool, which keeps its objects inactive.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Layers = UnityConstants.Layers;

/// <summary>
/// The gameplay: the CoreGame scene every stage loads, the four stage scenes, and the prefabs
/// they load from Resources.
/// </summary>
public static partial class GameScenes
{
    /// <summary>
    /// What every stage shares: the camera rig following the player, the player with its five
    /// weapons, the gameplay manager, pools, trails and bullet time, the in-game UI and effects,
    /// and the on-screen controls of the phone-screen modes.
    /// </summary>
    static void CoreGame()
    {
        // The rig sits at the origin; its options object supplies the main camera used as the HUD
        // parent and the controllerLook that the phone look area drives.
        CardboardOptionController options = CameraRig(Vector3.zero);
        Transform cam = options.mainCamera.transform;
        // The player is built first because the manager, Effects (which sets the weapon aim) and
        // PhoneControls all take what Player returns.
        PlayerController player = Player(options);

        var manager = Build.Add<GameplayManager>("GameplayManager");
        manager.player = player;
        // The stat manager sits on the manager's own object rather than a separate one.
        manager.gameplayStat = manager.gameObject.AddComponent<GameplayStatManager>();
        manager.bulletTime = Build.Add<BulletTimeManager>("BulletTime");
        // Off until a bullet time starts it, as it turns itself off when one ends; left on, its
        // first Update would set the time scale back to 1 under the pause.
        manager.bulletTime.enabled = false;
        manager.bulletTrail = Trails();
        // The StageBaseEntity is not stored here; it only has to exist in the scene with its pools
        // filled.
        Entities();
        // The arrow pool has six arrows and no parent (null). Build.Set fills the manager's field
        // named "arrows".
        Build.Set(Build.Add<ArrowEffectManager>("ArrowEffectManager"), "arrows", MakePool("Arrows", null, Arrow(), 6));
        Build.Add<AndroidButtonManager>("AndroidButtonManager");

        var scene = Build.Add<GameSceneGameplay>("GameSceneGameplay");
        // The UIRoot transform is both the scene's root and the parent that Panels builds under.
        scene.root = Build.Object("UIRoot").transform;
        Panels(scene.root);
        Effects(cam, player);
        PhoneControls(player, options.controllerLook);
    }

    /// <summary>
    /// The player: its body the enemies aim at, the duck point the camera follows, its turn
    /// following the camera, and the weapons, hit and warning markers.
    /// </summary>
    static PlayerController Player(CardboardOptionController _options)
    {
        // The player object goes on the Player layer, which the stage's player bunkers share.
        GameObject go = Build.Object("Player", null, Vector3.zero, Layers.Player);
        var player = go.AddComponent<PlayerController>();
        // Three empty clip slots and one audio source.
        player.audioClips = new AudioClip[3];
        player.audioSources = Sources(go.transform, 1);
        player.layermask = ShotMask;
        player.stat = player.DefaultEntityStat();
        // The body hit zone sits 0.3 below the player origin, on the Player layer.
        HitZone("PlayerBody", go.transform, new Vector3(0f, -0.3f, 0f), player, Layers.Player, 0.5f);
        player.aimPosition = Build.Object("AimPosition", go.transform, PlayerController.PlayerTargetOffset).transform;
        // The crosshair object sits 20 units straight ahead of the player.
        player.crosshair = Build.Object("Crosshair", go.transform, new Vector3(0f, 0f, 20f)).transform;
        player.duckTransform = Build.Object("Duck", go.transform).transform;
        // The duck point follows the rig's position. The same listener is handed to the options as
        // posListener so the options object holds the reference.
        var follow = player.duckTransform.gameObject.AddComponent<TransformPositionListener>();
        follow.target = _options.transform;
        _options.posListener = follow;
        // The camera gets a rotation listener whose target is the player object.
        _options.mainCamera.gameObject.AddComponent<TransformRotationListener>().target = go.transform;

        // Weapons hang under the duck point, offset right, down and forward, so they move with it.
        GameObject weapons = Build.Object("Weapons", player.duckTransform, new Vector3(0.2f, -0.3f, 0.4f));
        var playerWeapon = weapons.AddComponent<PlayerWeapon>();
        player.playerWeapon = playerWeapon;
        WeaponPistol pistol = Gun<WeaponPistol>("Pistol", weapons.transform, 1, WeaponType.Bullet);
        // Only the pistol is set to infinite ammo and given its default stat here.
        Build.Set(pistol, "isInfiniteAmmo", true);
        pistol.stat = pistol.DefaultWeaponStat();
        // Gun hides every model, so the starting weapon's model is shown again here before it
        // becomes currentWeapon.
        pistol.renderObjects[0].SetActive(true);
        playerWeapon.currentWeapon = pistol;
        playerWeapon.Pistol = new PlayerWeaponSettings { weapon = pistol };
        playerWeapon.AssultRifle = new PlayerWeaponSettings { weapon = Gun<WeaponAssaultRifle>("AssaultRifle", weapons.transform, 1, WeaponType.Bullet) };
        // WeaponType values combine with |, so the RPG counts as both an explosion and a piercing
        // weapon.
        playerWeapon.RPG = new PlayerWeaponSettings { weapon = Gun<WeaponRPG>("RPG", weapons.transform, 1, WeaponType.Explosion | WeaponType.Piercing) };
        var blastGun = Gun<WeaponBlastGun>("BlastGun", weapons.transform, 2, WeaponType.Piercing);
        // The charge particle goes under the blast gun's front, which Gun has already created
        // before returning.
        Build.Set(blastGun, "chargeParticle", Build.Add<ParticleSystem>("Charge", blastGun.front));
        playerWeapon.BlastGun = new PlayerWeaponSettings { weapon = blastGun };
        playerWeapon.MachineGun = new PlayerWeaponSettings { weapon = Gun<WeaponMachineGun>("MachineGun", weapons.transform, 1, WeaponType.Bullet | WeaponType.Piercing) };

        // The hit marker chain: Direction sits 1 ahead of the listener, and Head sits a further
        // 0.5 ahead of Direction. Arrow sits on Direction itself.
        var hit = Build.Add<PlayerHitListener>("HitListener", player.duckTransform);
        hit.hitListener = Build.Object("Direction", hit.transform, new Vector3(0f, 0f, 1f)).transform;
        hit.hitHead = Build.Object("Head", hit.hitListener, new Vector3(0f, 0f, 0.5f)).transform;
        hit.hitArrow = Build.Object("Arrow", hit.hitListener).transform;
        hit.hitArrowObj = hit.hitArrow.gameObject;
        player.playerHit = hit;

        // Six warning markers. Unlike EffectPool, these objects are not deactivated here.
        var warnings = Build.Add<PoolList>("Warnings", player.duckTransform);
        warnings.list = new List<GameObject>();
        for (int i = 0; i < 6; i++)
            warnings.list.Add(Build.Add<PlayerWarningListener>("Warning" + i, warnings.transform).gameObject);
        player.poolPlayerWarning = warnings;

        var evade = Build.Add<PlayerAlertEvade>("AlertEvade", player.duckTransform);
        GameObject evadeRoot = Build.Object("Evade", evade.transform, new Vector3(0f, 0.3f, 2f));
        evadeRoot.AddComponent<Text>().text = "EVADE!";
        var evadeGroup = evadeRoot.AddComponent<CanvasGroup>();
        // The evade label starts invisible, with alpha 0 and its object inactive, until
        // PlayerAlertEvade shows it.
        evadeGroup.alpha = 0f;
        evadeRoot.SetActive(false);
        Build.Set(evade, "root", evadeRoot);
        Build.Set(evade, "group", evadeGroup);
        Build.Set(player, "alertEvade", evade);
        return player;
    }

    /// <summary>
    /// A player weapon: its model (hidden unless held) with the ammo label, muzzle and sounds.
    /// </summary>
    static T Gun<T>(string _name, Transform _parent, int _clips, WeaponType _type) where T : WeaponPlayer
    {
        // T must derive from WeaponPlayer, so every weapon class passed in gets the same fields
        // filled.
        var gun = Build.Add<T>(_name, _parent);
        GameObject model = Build.Object(_name + "Model", gun.transform);
        // Each gun has exactly one render object and one renderer, both on the model.
        gun.renderObjects = new[] { model };
        gun.renderRenderers = new Renderer[] { model.AddComponent<Renderer>() };
        gun.animator = gun.gameObject.AddComponent<Animator>();
        // _clips sets the number of clip slots: 1 for most guns and 2 for the blast gun.
        gun.audioClips = new AudioClip[_clips];
        gun.audioSources = Sources(gun.transform, 1);
        gun.type = _type;
        // Front is 0.4 ahead of the gun; the muzzle particle is its child, so it fires from that
        // point.
        gun.front = Build.Object("Front", gun.transform, new Vector3(0f, 0f, 0.4f)).transform;
        gun.muzzle = Build.Add<ParticleSystem>("Muzzle", gun.front);
        // The enemy ray object starts inactive.
        var ray = Build.Add<WeaponEnemyRay>("Ray", gun.transform);
        ray.gameObject.SetActive(false);
        gun.ray = ray;
        // The ammo label is a child of the model, so it shows and hides together with the model.
        GameObject ammo = Build.Object("Ammo", model.transform, new Vector3(0f, 0.1f, 0f));
        gun.ammoUI = ammo.AddComponent<Text>();
        gun.ammoUIShadow = ammo.AddComponent<Shadow>();
        model.SetActive(false);
        return gun;
    }

    /// <summary>
    /// The bullet trails, hit sparks and explosions, pooled.
    /// </summary>
    static BulletTrailManager Trails()
    {
        var trails = Build.Add<BulletTrailManager>("BulletTrail");
        Transform t = trails.transform;
        // Every trail pool passes true as MakePool's last argument, while the Entities pools omit
        // it.
        trails.playerBulletPool = MakePool("PlayerBullet", t, Trail("PlayerBulletTrail"), 8, true);
        trails.playerBlastBulletPool = MakePool("PlayerBlastBullet", t, Build.Prefab("BlastTrail", root => Build.Set(root.AddComponent<ParticleTrailMovement>(), "particle", root.AddComponent<ParticleSystem>())), 2, true);
        trails.enemyBulletPool = MakePool("EnemyBullet", t, Trail("EnemyBulletTrail"), 8, true);
        trails.enemyRayPool = MakePool("EnemyRay", t, Build.Prefab("EnemyRayTrail", root => root.AddComponent<EnemyRayTrailEffect>().line = root.AddComponent<LineRenderer>()), 4, true);
        trails.playerWeaponHitPistol = MakePool("HitPistol", t, Spark("HitPistol"), 4, true);
        trails.playerWeaponHitAssaultRifle = MakePool("HitAssaultRifle", t, Spark("HitAssaultRifle"), 4, true);
        trails.playerWeaponHitGround = MakePool("HitGround", t, Spark("HitGround"), 4, true);
        trails.playerWeaponHitEnemy = MakePool("HitEnemy", t, Spark("HitEnemy"), 4, true);
        trails.playerWeaponHitPlayer = MakePool("HitPlayer", t, Spark("HitPlayer"), 4, true);
        // One burst prefab serves as the template for both the player and the enemy bunker
        // explosion pools.
        GameObject burst = Build.Prefab("BunkerExplosion", root => root.AddComponent<ParticleSystem>());
        trails.playerBunkerExplode = MakePool("PlayerBunkerExplosion", t, burst, 2, true);
        trails.enemyBunkerExplode = MakePool("EnemyBunkerExplosion", t, burst, 2, true);
        trails.enemyDead = MakePool("EnemyDead", t, Spark("EnemyDead"), 4, true);
        trails.explosionMissile = MakePool("ExplosionMissile", t, Spark("Explosion"), 4, true);
        // The bosses' own effects: the big blast of a boss's death, the laser trail, the crash of
        // a helicopter or the plane, and the healing beam.
        trails.customParticle = new GameObject[4];
        // Four plain particle objects fill slots 0 to 3, in the order listed in the comment above.
        for (int i = 0; i < trails.customParticle.Length; i++)
            trails.customParticle[i] = Build.Add<ParticleSystem>("CustomParticle" + i, t).gameObject;
        return trails;
    }

    /// <summary>
    /// The pools of soldiers, projectiles and pickups, as many as one wave uses at once.
    /// </summary>
    static void Entities()
    {
        // Pool sizes below are per kind; for example, ten assault soldiers and five snipers can be
        // active together.
        var entities = Build.Add<StageBaseEntity>("StageBaseEntity");
        Transform t = entities.transform;
        entities.poolPlayerRPG = MakePool("PlayerRPG", t, PlayerRocket(), 3);
        entities.poolPlayerBlastGun = MakePool("PlayerBlastGun", t, BlastBullet(), 3);
        entities.poolEnemyRPG = MakePool("EnemyRPG", t, EnemyRocket(), 5);
        entities.poolEnemyBomb = MakePool("EnemyBomb", t, EnemyBomb(), 4);
        entities.poolSoldierAssult = MakePool("SoldierAssault", t, SoldierAssault(), 10);
        entities.poolSoldierSniper = MakePool("SoldierSniper", t, SoldierSniper(), 5);
        entities.poolSoldierRPG = MakePool("SoldierRPG", t, SoldierRPG(), 6);
        entities.poolSoldierSphere = MakePool("SoldierSphere", t, SoldierSphere(), 6);
        entities.poolSoldierRobot = MakePool("SoldierRobot", t, SoldierRobot(), 7);
        entities.poolItem = MakePool("Item", t, Item(), 4);
        // The bosses' shells and missiles: a cannon volley of four, a volley of five missiles from
        // each of two helicopters, all in the air at once.
        entities.poolMissileRocket = MakePool("MissileRocket", t, Missile(), 10);
        entities.poolCannon = MakePool("Cannon", t, CannonShell(), 8);
        entities.poolSphereHoming = MakePool("SphereHoming", t, HomingSphere(), 4);
    }

    /// <summary>
    /// The view's effects: health, blood, bullet time, the boss bar, the aim marks, the score
    /// pop-ups, target locks and the guide arrows to lit nodes.
    /// </summary>
    static void Effects(Transform _camera, PlayerController _player)
    {
        // The HUD is parented to the camera, one unit in front of it, so its effects move with the
        // view.
        Transform hud = Build.Object("HUD", _camera, new Vector3(0f, 0f, 1f)).transform;
        var health = Build.Add<VRGameplayHealthEffect>("HealthEffect", hud);
        // The health effect's delay before hiding is set to 2 and its hide speed to 1.
        Build.Set(health, "hideDelay", 2f);
        Build.Set(health, "hideSpeed", 1f);
        Build.Add<VRGameplayBloodEffect>("BloodEffect", hud);
        var bulletTime = Build.Add<VRGameplayBulletTime>("BulletTimeEffect", hud);
        var bulletTimeGroup = bulletTime.gameObject.AddComponent<CanvasGroup>();
        // The bullet-time overlay and the boss bar each get a CanvasGroup at alpha 0, so they stay
        // invisible until their effect fades them in.
        bulletTimeGroup.alpha = 0f;
        Build.Set(bulletTime, "group", bulletTimeGroup);
        var boss = Build.Add<VRGameplayBossHealthEffect>("BossHealthEffect", hud);
        var bossGroup = boss.gameObject.AddComponent<CanvasGroup>();
        bossGroup.alpha = 0f;
        Build.Set(boss, "group", bossGroup);
        Build.Set(boss, "fadeSpeed", 2f);
        // This writes to the weapon created in Player, so Effects must run after Player.
        Build.Set(_player.playerWeapon, "aim", Build.Add<VRGameplayAim>("Aim", hud));
        Build.Add<VRGameplayUIRatio>("UIRatio", hud);

        var scores = Build.Add<VRGameplayScoreEffect>("ScoreEffect");
        // Six score pop-ups, each with its own CanvasGroup, a score Text and a "CRITICAL" object
        // for the component to switch.
        Build.Set(scores, "pool", EffectPool(scores.transform, 6, i =>
        {
            var score = Build.Add<VRGameplayScore>("ScorePopup" + i, scores.transform);
            score.renderObjects = new[] { score.gameObject };
            Build.Set(score, "group", score.gameObject.AddComponent<CanvasGroup>());
            Build.Set(score, "score", Build.Object("Score", score.transform).AddComponent<Text>());
            GameObject critical = Build.Object("Critical", score.transform);
            critical.AddComponent<Text>().text = "CRITICAL";
            Build.Set(score, "critical", critical);
            return score.gameObject;
        }));

        var targets = Build.Add<VRGameplayTargetEffect>("TargetEffect");
        Build.Set(targets, "pool", EffectPool(targets.transform, 6, i =>
        {
            var target = Build.Add<VRGameplayTarget>("TargetLock" + i, targets.transform);
            target.renderObjects = new[] { target.gameObject };
            target.animator = target.gameObject.AddComponent<Animator>();
            return target.gameObject;
        }));

        var guides = Build.Add<VRGameplayGuideArrowEffect>("GuideArrowEffect");
        // The guide arrows' cursor sits under the camera, 1.5 ahead and 0.3 below eye level.
        Build.Set(guides, "cursor", Build.Object("GuideAnchor", _camera, new Vector3(0f, -0.3f, 1.5f)).transform);
        // Eight guide arrows, the largest of the three effect pools.
        Build.Set(guides, "pool", EffectPool(guides.transform, 8, i => Build.Add<VRGameplayGuideArrow>("GuideArrow" + i, guides.transform).gameObject));
    }

    /// <summary>
    /// A PoolList of _count objects made by _make, each left inactive until handed out.
    /// </summary>
    static PoolList EffectPool(Transform _parent, int _count, System.Func<int, GameObject> _make)
    {
        var pool = Build.Add<PoolList>("Pool", _parent);
        pool.list = new List<GameObject>();
        // _make receives the indices 0 to _count-1, which the callers use in object names. Each
        // object is deactivated after it is made. A count of zero gives an empty list.
        for (int i = 0; i < _count; i++)
        {
            GameObject go = _make(i);
            go.SetActive(false);
            pool.list.Add(go);
        }
        return pool;
    }

    /// <summary>
    /// The on-screen controls: Shoot, Reload, Duck and Pause at the screen's edges, in one group
    /// for Phone mode (aim by turning) and one for PhoneScreen mode, which adds the look area.
    /// </summary>
    static void PhoneControls(PlayerController _player, ControllerLook _look)
    {
        var phone = Build.Add<PhoneController>("PhoneController");
        Build.Set(phone, "player", _player);
        Transform canvas = Build.Object("ScreenCanvas").transform;
        // Both groups sit at the canvas origin; only their children carry the screen positions.
        GameObject aim = ScreenObject("ControllerAim", canvas, new Vector2(0f, 0f));
        GameObject screen = ScreenObject("ControllerScreen", canvas, new Vector2(0f, 0f));
        // The same four buttons, at the same positions and bound to the same handlers, are built
        // into each group. The PhoneController receives both groups.
        foreach (GameObject group in new[] { aim, screen })
        {
            ScreenControl("Shoot", group.transform, new Vector2(1180f, 160f), phone.OnButtonShootDown, phone.OnButtonShootUp);
            ScreenControl("Reload", group.transform, new Vector2(1180f, 360f), phone.OnButtonReloadDown, phone.OnButtonReloadUp);
            ScreenControl("Duck", group.transform, new Vector2(100f, 160f), phone.OnButtonDuckDown, phone.OnButtonDuckUp);
            ScreenControl("Pause", group.transform, new Vector2(1220f, 680f), phone.OnButtonPauseDown, phone.OnButtonPauseUp);
        }
        // Only the PhoneScreen group gets the look area, at (640, 360), wired to the rig's
        // controllerLook through InputTouch.
        ScreenObject("LookArea", screen.transform, new Vector2(640f, 360f)).AddComponent<InputTouch>().controllerLook = _look;
        Build.Set(phone, "groupControllerAim", aim);
        Build.Set(phone, "groupControllerScreen", screen);
    }

    static GameObject ScreenObject(string _name, Transform _parent, Vector2 _position)
    {
        // The object is made with a RectTransform so the cast below holds.
        var go = new GameObject(_name, typeof(RectTransform));
        // SetParent with false keeps the local values, so anchoredPosition is measured against the
        // parent.
        go.transform.SetParent(_parent, false);
        ((RectTransform)go.transform).anchoredPosition = _position;
        return go;
    }

    static void ScreenControl(string _name, Transform _parent, Vector2 _position, UnityAction _down, UnityAction _up)
    {
        GameObject go = ScreenObject(_name, _parent, _position);
        // Each button's label is its name, and its down and up actions go straight to the
        // PhoneController handlers.
        go.AddComponent<Text>().text = _name;
        var button = go.AddComponent<ScreenButton>();
        button.onDown = _down;
        button.onUp = _up;
    }

    static void Stage01Scene()
    {
        // The stages chain 1 to 2 to 3 to 4, and the fourth leads to EndingScene.
        StageScene(1, "Stage02Scene");
    }

    static void Stage02Scene()
    {
        StageScene(2, "Stage03Scene");
    }

    static void Stage03Scene()
    {
        StageScene(3, "Stage04Scene");
    }

    static void Stage04Scene()
    {
        StageScene(4, "EndingScene");
    }

    /// <summary>
    /// A stage scene: its initializer, which loads CoreGame and the stage's prefabs, on a plain
    /// floor.
    /// </summary>
    static void StageScene(int _stage, string _next)
    {
        // Registration runs first, so the resource paths set below already resolve. For stage 2
        // these are "Stages/Stage02" and "Stages/Stage02Entity", matching RegisterStage.
        RegisterStage(_stage);
        var init = Build.Add<GameplayInitializer>("GameplayInitializer");
        // "Stage0" plus the number gives two-digit IDs only for stages 1 to 9.
        init.stageID = "Stage0" + _stage;
        init.nextSceneName = _next;
        init.pathStage = "Stages/Stage0" + _stage;
        init.pathStageEntity = "Stages/Stage0" + _stage + "Entity";
        // The music clips are new AudioClip objects that carry only a name.
        init.BGMGameplay = new AudioClip { name = "Stage0" + _stage + "Music" };
        init.BGMBoss = new AudioClip { name = "BossMusic" };
        init.BGMFanfare = new AudioClip { name = "Fanfare" };
        GameObject floor = Build.Object("Floor", null, new Vector3(0f, -0.5f, 0f), Layers.Floor);
        // The box is centred at y -0.5 with height 1, so the floor's top face lies at y 0 and
        // spans 500 by 500.
        floor.AddComponent<BoxCollider>().size = new Vector3(500f, 1f, 500f);
    }
}
