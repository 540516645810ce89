using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Layers = UnityConstants.Layers;

/// <summary>
/// The bosses: the sphere, the tank, the helicopter and the drone plane with its healer and
/// attackers, as the prefabs the stages' boss waves copy; the paths their AI flies or drives along;
/// and the in-game panels: the warning banner, pause, continue and the stage result.
/// </summary>
public static partial class GameScenes
{
    /// <summary>
    /// What a sweeping beam stops at: the player, the player's bunker, the floor and walls.
    /// </summary>
    const int BeamMask = Layers.PlayerMask | Layers.FloorMask | Layers.SceneMask;

    /// <summary>
    /// The parts every boss and summoned sphere has: a blank model, its animator, sounds and the
    /// body its hits land on.
    /// </summary>
    static T Boss<T>(GameObject _root, string _name, int _clips, int _sources, Vector3 _bodyCenter, float _radius, Vector3 _bodySize = default(Vector3)) where T : EntityEnemy
    {
        _root.layer = Layers.Enemy;
        var boss = _root.AddComponent<T>();
        boss.renderObjects = new[] { Build.Object(_name + "Model", _root.transform) };
        boss.animator = _root.AddComponent<Animator>();
        boss.audioClips = new AudioClip[_clips];
        boss.audioSources = Sources(_root.transform, _sources);
        var body = HitZone(_name + "Body", _root.transform, _bodyCenter, boss, Layers.Enemy, _radius, _bodySize);
        boss.colliders = new Collider[] { body.GetComponent<Collider>() };
        return boss;
    }

    /// <summary>
    /// The smoke, fire and sparks that grow as a boss loses health.
    /// </summary>
    static ParticleHealthEffect HealthSmoke(EntityEnemy _boss)
    {
        var health = Build.Add<ParticleHealthEffect>("HealthEffect", _boss.transform);
        health.smoke = Build.Add<ParticleSystem>("Smoke", health.transform);
        health.fire = Build.Add<ParticleSystem>("Fire", health.transform);
        health.spark = Build.Add<ParticleSystem>("Spark", health.transform);
        Build.Set(_boss, "healthParticle", health);
        return health;
    }

    /// <summary>
    /// A boss weapon: the enemy weapon with its muzzle flash, named after its place on the boss.
    /// </summary>
    static Weapon BossWeapon(Transform _parent, string _name, Vector3 _position, float _damage, WeaponType _type)
    {
        Weapon weapon = EnemyWeapon(_parent, _position, _damage, _type);
        weapon.name = _name;
        weapon.muzzle = Build.Add<ParticleSystem>("Muzzle", weapon.front);
        return weapon;
    }

    /// <summary>
    /// Hovering bosses drift around the point their AI sends them to.
    /// </summary>
    static GaussianMovement Hover(GameObject _root, float _radius, float _smoothTime)
    {
        GaussianMovement gaussian = Drift(_root);
        gaussian.radius = _radius;
        gaussian.smoothTime = _smoothTime;
        return gaussian;
    }

    /// <summary>
    /// Stage 1's boss and stage 4's first mini-boss: a floating sphere that shoots bursts, sweeps
    /// a laser between two beam points and launches homing spheres.
    /// </summary>
    static GameObject BossSphere()
    {
        return Build.Prefab("BossSphere", root =>
        {
            var sphere = Boss<EntitySphere>(root, "BossSphere", 8, 3, Vector3.zero, 1.5f);
            HealthSmoke(sphere);
            Build.Set(sphere, "gaussian", Hover(root, 1f, 0.8f));
            Build.Set(sphere, "weaponLaserLaserBeam", BossWeapon(root.transform, "LaserBeam", new Vector3(0f, 0f, 1.5f), 25f, WeaponType.Bullet));
            Build.Set(sphere, "weaponLaserBullet", BossWeapon(root.transform, "LaserGun", new Vector3(0f, -0.5f, 1.5f), 5f, WeaponType.Bullet));
            Build.Set(sphere, "weaponMaskLaserBeam", (LayerMask)BeamMask);
            Build.Set(sphere, "particleLaunch", Build.Add<ParticleSystem>("Launch", root.transform, new Vector3(0f, 1.5f, 0f)));
            root.SetActive(false);
        });
    }

    /// <summary>
    /// Stage 2's boss and stage 4's second mini-boss: a tank with a machine gun and a cannon, each
    /// turning on a yaw pivot and a pitch pivot, and two shield plates that only piercing weapons
    /// break.
    /// </summary>
    static GameObject BossTank()
    {
        return Build.Prefab("BossTank", root =>
        {
            var tank = Boss<EntityBossTank>(root, "BossTank", 7, 4, new Vector3(0f, 1.25f, 0f), 0f, new Vector3(3.5f, 2.5f, 7f));
            HealthSmoke(tank);
            Transform gunYaw = Build.Object("MachineGunTurret", root.transform, new Vector3(1f, 2.6f, 1f)).transform;
            Transform gunPitch = Build.Object("MachineGunBarrel", gunYaw).transform;
            Build.Set(tank, "weaponMachineGun", BossWeapon(gunPitch, "MachineGun", new Vector3(0f, 0f, 0.8f), 3f, WeaponType.Bullet));
            Build.Set(tank, "transfromMachineGunPosX", gunYaw);
            Build.Set(tank, "transfromMachineGunPosY", gunPitch);
            Transform cannonYaw = Build.Object("CannonTurret", root.transform, new Vector3(0f, 2.5f, 0f)).transform;
            Transform cannonPitch = Build.Object("CannonBarrel", cannonYaw).transform;
            Transform cannonFront = Build.Object("CannonFront", cannonPitch, new Vector3(0f, 0f, 4f)).transform;
            var ray = Build.Add<WeaponEnemyRay>("CannonRay", cannonFront);
            ray.line = ray.gameObject.AddComponent<LineRenderer>();
            ray.gameObject.SetActive(false);
            Build.Set(tank, "weaponCannonRay", ray);
            Build.Set(tank, "transfromCannonPosX", cannonYaw);
            Build.Set(tank, "transfromCannonPosY", cannonPitch);
            Build.Set(tank, "transfromCannonFront", cannonFront);
            Build.Set(tank, "particleShootCannon", Build.Add<ParticleSystem>("CannonFire", cannonFront));
            var shields = new EntityEnergyShield[2];
            for (int i = 0; i < shields.Length; i++)
            {
                // Each plate turns around the tank five metres out.
                shields[i] = Build.Add<EntityEnergyShield>("Shield" + i, root.transform);
                shields[i].damageByPiercing = true;
                HitZone("TankShield", shields[i].transform, new Vector3(0f, 1.5f, 5f), shields[i], Layers.Shield, 0f, new Vector3(3f, 3f, 0.2f));
                shields[i].gameObject.SetActive(false);
            }
            Build.Set(tank, "shields", shields);
            root.SetActive(false);
        });
    }

    /// <summary>
    /// Stage 3's boss and stage 4's pair of mini-bosses: a helicopter with twin gatlings, four
    /// missile pods pointing up and out, and a hatch under it that drops the napalm decoy.
    /// </summary>
    static GameObject BossHelicopter()
    {
        return Build.Prefab("BossHelicopter", root =>
        {
            var helicopter = Boss<EntityBossDroneHelicop>(root, "BossHelicopter", 8, 3, Vector3.zero, 0f, new Vector3(3f, 2f, 6f));
            HealthSmoke(helicopter);
            Build.Set(helicopter, "gaussian", Hover(root, 2f, 1f));
            Build.Set(helicopter, "weaponGatling", new[]
            {
                BossWeapon(root.transform, "GatlingLeft", new Vector3(-1.5f, -0.8f, 2f), 1.5f, WeaponType.Bullet),
                BossWeapon(root.transform, "GatlingRight", new Vector3(1.5f, -0.8f, 2f), 1.5f, WeaponType.Bullet),
            });
            var pods = new Transform[4];
            for (int i = 0; i < pods.Length; i++)
            {
                pods[i] = Build.Object("MissilePod" + i, root.transform, new Vector3(i < 2 ? -1.5f : 1.5f, 0f, 0f)).transform;
                pods[i].localRotation = Quaternion.Euler(-30f, (i < 2 ? -1f : 1f) * (30f + 30f * (i % 2)), 0f);
            }
            Build.Set(helicopter, "missileDirection", pods);
            Build.Set(helicopter, "naplamDirection", Build.Object("NapalmHatch", root.transform, new Vector3(0f, -1.5f, 0f)).transform);
            root.SetActive(false);
        });
    }

    /// <summary>
    /// Stage 4's last boss: the drone plane with a gun, a beam that sweeps or strikes, and the
    /// healer and attackers it summons.
    /// </summary>
    static GameObject BossPlane()
    {
        return Build.Prefab("BossPlane", root =>
        {
            var plane = Boss<EntityBossDronePlane>(root, "BossPlane", 6, 3, Vector3.zero, 0f, new Vector3(10f, 2.5f, 8f));
            HealthSmoke(plane);
            Build.Set(plane, "gaussian", Hover(root, 2f, 1f));
            Build.Set(plane, "leanTransform", plane.renderObjects[0].transform);
            Build.Set(plane, "weaponBullet", BossWeapon(root.transform, "PlaneGun", new Vector3(0f, -1f, 4f), 6f, WeaponType.Bullet));
            Build.Set(plane, "weaponBeam", BossWeapon(root.transform, "PlaneBeam", new Vector3(0f, -1.2f, 4.5f), 30f, WeaponType.Bullet));
            Build.Set(plane, "weaponMaskBeam", (LayerMask)BeamMask);
            root.SetActive(false);
        });
    }

    /// <summary>
    /// The plane's healer: a small sphere that flies in, beams health into the plane, and flies
    /// off. Active as saved, since its summon spawns it without activating it.
    /// </summary>
    static GameObject SphereHealer()
    {
        return Build.Prefab("SphereHealer", root =>
        {
            var healer = Boss<EntitySphereHealer>(root, "SphereHealer", 5, 3, Vector3.zero, 0.8f);
            Build.Set(healer, "gaussian", Hover(root, 0.5f, 0.8f));
            Build.Set(healer, "weaponHeal", BossWeapon(root.transform, "HealBeam", new Vector3(0f, 0f, 0.8f), 0f, WeaponType.Bullet));
        });
    }

    /// <summary>
    /// The plane's attackers: small spheres that shoot bursts. Active as saved, like the healer.
    /// </summary>
    static GameObject SphereAttacker()
    {
        return Build.Prefab("SphereAttacker", root =>
        {
            var attacker = Boss<EntitySphereAttacker>(root, "SphereAttacker", 2, 2, Vector3.zero, 0.6f);
            Build.Set(attacker, "gaussian", Hover(root, 0.5f, 0.5f));
            Build.Set(attacker, "weaponBullet", BossWeapon(root.transform, "AttackerGun", new Vector3(0f, 0f, 0.6f), 3f, WeaponType.Bullet));
        });
    }

    /// <summary>
    /// The helicopter's napalm: the decoy it drops at the floor target and the fire bomb the
    /// decoy throws at the player. Both are used where they stand in the stage's entities, so
    /// they are children of it, inactive until thrown.
    /// </summary>
    static EntityBase Decoy(GameObject _root)
    {
        var decoy = Build.Add<EntityDecoy>("Decoy", _root.transform);
        decoy.audioClips = new AudioClip[1];
        decoy.gameObject.SetActive(false);
        return decoy;
    }

    static EntityBase Napalm(GameObject _root)
    {
        GameObject go = Build.Object("Napalm", _root.transform);
        return Projectile<EntityNaplamBomb>(go, "Napalm", 25f, WeaponType.Explosion, EnemyExplodeMask, 2, false);
    }

    /// <summary>
    /// Where a stage's bosses act, in its entities' customPosition: stage 1's two laser points
    /// either side of the boss node; stage 3's napalm floor target in front of the player and the
    /// crash site beyond; stage 4's point the healer leaves for, the mini sphere's laser points and
    /// the mini helicopters' napalm and crash points.
    /// </summary>
    static Vector3[] BossPositions(int _stage)
    {
        Vector3 left = new Vector3(-6f, 1.4f, 3f), right = new Vector3(6f, 1.4f, 3f);
        Vector3 floor = new Vector3(0f, 0f, 12f), crash = new Vector3(0f, 0f, 32f);
        switch (_stage)
        {
            case 1:
                return new[] { SequencePosition(1, 7) + left, SequencePosition(1, 7) + right };
            case 2:
                return new Vector3[0];
            case 3:
                return new[] { SequencePosition(3, 26) + floor, SequencePosition(3, 26) + crash };
            default:
                return new[]
                {
                    SequencePosition(4, 10) + new Vector3(0f, 30f, 90f), SequencePosition(4, 3) + left, SequencePosition(4, 3) + right,
                    SequencePosition(4, 7) + floor, SequencePosition(4, 7) + crash,
                };
        }
    }

    /// <summary>
    /// Lays out the AI nodes the bosses start from and move along in their sequences.
    /// </summary>
    static void BossPaths(int _stage, System.Collections.Generic.List<StageSequence> _sequences)
    {
        switch (_stage)
        {
            case 1:
                SpherePath(_sequences[7], 0, 1);
                break;
            case 2:
                GroundPath(_sequences[15], 0);
                break;
            case 3:
                AirPath(_sequences[26], 0);
                break;
            default:
                SpherePath(_sequences[3], 8, 9);
                GroundPath(_sequences[6], 0);
                AirPath(_sequences[7], 0, 1);
                PlanePath(_sequences[10]);
                break;
        }
    }

    /// <summary>
    /// _count nodes on a circle around _center, each leading to the next, so every move goes one
    /// node on.
    /// </summary>
    static StageNodeAI[] Ring(StageSequence _sequence, string _name, Vector3 _center, float _radius, int _count)
    {
        var ring = new StageNodeAI[_count];
        for (int i = 0; i < _count; i++)
        {
            float angle = Mathf.PI * 2f * i / _count;
            ring[i] = AINode(_name + i, _sequence.transform, _center + new Vector3(-Mathf.Cos(angle) * _radius, 0f, Mathf.Sin(angle) * _radius));
        }
        for (int i = 0; i < _count; i++)
            Build.Set(ring[i], "link", new[] { ring[(i + 1) % _count] });
        return ring;
    }

    static void StartOnRing(StageNodeAI _node, Vector3 _position, StageNodeAI[] _ring)
    {
        _node.transform.localPosition = _position;
        Build.Set(_node, "link", new[] { _ring[0] });
    }

    /// <summary>
    /// The sphere floats in from behind a ring four metres up, and comes to its centre node in
    /// front of the player to fire its laser.
    /// </summary>
    static void SpherePath(StageSequence _sequence, int _start, int _center)
    {
        StageNodeAI[] ring = Ring(_sequence, "SphereNode", new Vector3(0f, 4f, 24f), 6f, 4);
        StartOnRing(_sequence.listNodeAI[_start], new Vector3(0f, 5f, 32f), ring);
        _sequence.listNodeAI[_center].transform.localPosition = new Vector3(0f, 4f, 18f);
    }

    /// <summary>
    /// The tank drives in from forty metres out and then round a ring thirty metres ahead.
    /// </summary>
    static void GroundPath(StageSequence _sequence, int _start)
    {
        StageNodeAI[] ring = Ring(_sequence, "TankNode", new Vector3(0f, 0f, 32f), 7f, 4);
        StartOnRing(_sequence.listNodeAI[_start], new Vector3(0f, 0f, 42f), ring);
    }

    /// <summary>
    /// Helicopters fly in high from far out, then hover round a ring nine metres up.
    /// </summary>
    static void AirPath(StageSequence _sequence, params int[] _starts)
    {
        StageNodeAI[] ring = Ring(_sequence, "HelicopterNode", new Vector3(0f, 9f, 32f), 10f, 4);
        for (int i = 0; i < _starts.Length; i++)
            StartOnRing(_sequence.listNodeAI[_starts[i]], new Vector3(12f * i - 6f * (_starts.Length - 1), 12f, 48f), ring);
    }

    /// <summary>
    /// The plane comes in to its centre node, flies out to either side of it after summoning, and
    /// warps beside the player's node (one warp node for each of the three player nodes) to fly
    /// across it with its beam.
    /// </summary>
    static void PlanePath(StageSequence _sequence)
    {
        StageNodeAI[] nodes = _sequence.listNodeAI;
        nodes[0].transform.localPosition = new Vector3(0f, 15f, 55f);
        StageNodeAI center = nodes[1];
        center.transform.localPosition = new Vector3(0f, 12f, 35f);
        StageNodeAI left = AINode("PlaneNodeLeft", _sequence.transform, new Vector3(-15f, 12f, 30f));
        StageNodeAI right = AINode("PlaneNodeRight", _sequence.transform, new Vector3(15f, 12f, 30f));
        Build.Set(center, "link", new[] { left, right });
        Build.Set(left, "link", new[] { center });
        Build.Set(right, "link", new[] { center });
        for (int i = 0; i < 3; i++)
        {
            Vector3 node = _sequence.listNodePlayer[i].transform.localPosition;
            nodes[2 + i].transform.localPosition = node + new Vector3(-20f, 6f, 0f);
            StageNodeAI across = AINode("PlaneStrike" + i, _sequence.transform, node + new Vector3(20f, 6f, 0f));
            Build.Set(nodes[2 + i], "link", new[] { across });
            Build.Set(across, "link", new[] { center });
        }
    }

    /// <summary>
    /// The panels placed in front of the player by GameSceneGameplay.MoveUI: the warning banner,
    /// the tutorial's overlay text, and the pause, continue and result panels with their buttons.
    /// The continue and result panels draw their lines on a canvas in pixels, each line in a group
    /// of its own that the panel fades and slides in, with a light sweeping across it.
    /// </summary>
    static void Panels(Transform _root)
    {
        var inGame = Build.Add<GameInterfaceInGame>("InGameInterface", _root);
        GameObject warning = Build.Object("Warning", inGame.transform, new Vector3(0f, 1f, 3f));
        warning.AddComponent<Text>().text = "WARNING";
        Build.Set(inGame, "rootWarning", warning);
        Build.Set(inGame, "groupWarning", warning.AddComponent<CanvasGroup>());
        warning.SetActive(false);

        var overlay = Build.Add<GameInterfaceOverlayText>("OverlayInterface", _root);
        GameObject overlayRoot = Build.Object("Overlay", overlay.transform);
        var typo = overlayRoot.AddComponent<TextAnimationTypo>();
        Build.Set(typo, "text", Build.Object("OverlayText", overlayRoot.transform).AddComponent<Text>());
        Build.Set(typo, "playOnAwake", false);
        typo.speed = 0.02f;
        overlayRoot.SetActive(false);
        Build.Set(overlay, "root", overlayRoot);
        Build.Set(overlay, "rootTransform", overlayRoot.transform);
        Build.Set(overlay, "typo", typo);
        Build.Set(overlay, "size", 0.05f);

        var pause = Build.Add<GameInterfacePause>("PauseInterface", _root);
        GameObject pauseRoot = Build.Object("Pause", pause.transform, new Vector3(0f, 0f, 3f));
        pauseRoot.SetActive(false);
        Panel(pause, pauseRoot, pauseRoot.AddComponent<CanvasGroup>(),
            Build.Button("Resume", pauseRoot.transform, new Vector3(0f, 0.3f, 0f), pause.OnButtonResume),
            Build.Button("Exit", pauseRoot.transform, new Vector3(0f, -0.3f, 0f), pause.OnButtonExit));

        var resume = Build.Add<GameInterfaceContinue>("ContinueInterface", _root);
        GameObject resumeRoot = Build.Object("Continue", resume.transform, new Vector3(0f, 0f, 3f));
        resumeRoot.SetActive(false);
        Transform canvas = Canvas(resumeRoot.transform);
        foreach (string line in new[] { "Header", "Yes", "No" })
        {
            GameObject background = ScreenObject(line + "Background", canvas, default(Vector2));
            Build.Set(resume, "group" + line + "Background", background.AddComponent<CanvasGroup>());
        }
        Line(resume, canvas, "Header", "YOU ARE DOWN");
        Line(resume, canvas, "Yes", "Hold to continue");
        Line(resume, canvas, "No", "Hold to exit");
        Panel(resume, resumeRoot, resumeRoot.AddComponent<CanvasGroup>(),
            HoldButton("ContinueYes", resumeRoot.transform, new Vector3(0f, 0.36f, 0f), resume.OnButtonContinueHold),
            HoldButton("ContinueNo", resumeRoot.transform, new Vector3(0f, -0.24f, 0f), resume.OnButtonExitHold));

        var result = Build.Add<GameInterfaceResultStage>("ResultInterface", _root);
        GameObject resultRoot = Build.Object("Result", result.transform, new Vector3(0f, 0f, 3f));
        resultRoot.SetActive(false);
        canvas = Canvas(resultRoot.transform);
        string[] lines = { "Header", "Time", "PlayerScore", "PlayerHit", "KillStreak", "Score", "Rank" };
        string[] labels = { "STAGE CLEAR", "Time bonus", "Score", "Damage taken", "Kill streak", "Final score", "Rank" };
        string[] values = { null, "textPlayTime", "textPlayerScore", "textPlayerHit", "textKillStreak", "textFinalScore", "textRank" };
        for (int i = 0; i < lines.Length; i++)
        {
            Transform line = Line(result, canvas, lines[i], labels[i]);
            line.localPosition = new Vector3(0f, 280f - 75f * i, 0f);
            if (values[i] != null)
                Build.Set(result, values[i], Build.Add<Text>(values[i].Substring(4), line, new Vector3(240f, 0f, 0f)));
        }
        VRUserInterface next = HoldButton("Next", resultRoot.transform, new Vector3(0f, -1.35f, 0f), result.OnButtonNextHold);
        Build.Set(result, "groupButton", next.gameObject.AddComponent<CanvasGroup>());
        Panel(result, resultRoot, resultRoot.AddComponent<CanvasGroup>(), next);
    }

    /// <summary>
    /// A panel's canvas: drawn in pixels, two hundred to the metre.
    /// </summary>
    static Transform Canvas(Transform _panel)
    {
        Transform canvas = ScreenObject("Canvas", _panel, default(Vector2)).transform;
        canvas.localScale = Vector3.one * 0.005f;
        return canvas;
    }

    /// <summary>
    /// A line of a panel, _key its name in the panel's fields (transform_key, group_key,
    /// transform_keyLight, group_keyLight): its label in a group that starts hidden, and the
    /// light that sweeps across it in a group of its own.
    /// </summary>
    static Transform Line(GameInterface _ui, Transform _canvas, string _key, string _label)
    {
        GameObject line = ScreenObject(_key + "Label", _canvas, default(Vector2));
        line.AddComponent<Text>().text = _label;
        var group = line.AddComponent<CanvasGroup>();
        group.alpha = 0f;
        GameObject light = ScreenObject(_key + "Light", _canvas, default(Vector2));
        var lightGroup = light.AddComponent<CanvasGroup>();
        lightGroup.alpha = 0f;
        Build.Set(_ui, "transform" + _key, line.transform);
        Build.Set(_ui, "group" + _key, group);
        Build.Set(_ui, "transform" + _key + "Light", light.transform);
        Build.Set(_ui, "group" + _key + "Light", lightGroup);
        return line.transform;
    }

    /// <summary>
    /// A control held with the gaze in the VR modes. The phone-screen modes have no gaze, so a
    /// tap on it does the same.
    /// </summary>
    static VRUserInterface HoldButton(string _name, Transform _parent, Vector3 _position, UnityAction _onHold)
    {
        VRUserInterface button = Build.Button(_name, _parent, _position, _onHold);
        button.hold = true;
        button.OnHold = new UnityEvent();
        button.OnHold.AddListener(_onHold);
        return button;
    }
}
