using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The scenes after the last stage: the ending and the congratulations.
/// </summary>
public static partial class GameScenes
{
    /// <summary>
    /// One credit object and one CanvasGroup are made per entry, in this order, so the twelve
    /// entries become Credit1 to Credit12.
    /// </summary>
    static readonly string[] endingCredits =
    {
        "Directed by", "Game design", "Programming", "Level design", "Characters", "Environment art",
        "Effects", "Music", "Sound", "Testing", "Special thanks", "Thank you for playing",
    };

    /// <summary>
    /// The drone plane far ahead bursting in explosions as it falls, the player carried along a
    /// path, and twelve credits in front of the camera, then the congratulations scene.
    /// </summary>
    static void EndingScene()
    {
        // The path moves the rig's root, so the head and camera travel with it.
        CardboardOptionController rig = CameraRig(Vector3.zero);
        var scene = Build.Add<GameSceneEnding>("GameSceneEnding");
        scene.playerTransform = rig.transform;

        var path = Build.Add<WaypointPath>("PlayerPath");
        path.loop = false;
        path.curve = false;
        // These are local points under PlayerPath: 20 units straight ahead, then 20 more while
        // drifting 5 to the right. With loop and curve off, the player stops at Waypoint3.
        path.waypoint.elements = new[]
        {
            Build.Object("Waypoint1", path.transform, Vector3.zero).transform,
            Build.Object("Waypoint2", path.transform, new Vector3(0f, 0f, 20f)).transform,
            Build.Object("Waypoint3", path.transform, new Vector3(5f, 0f, 40f)).transform,
        };
        scene.playerPath = path;

        // The plane starts 516 units ahead and 12 up, far past the end of the player's 40-unit
        // path.
        var movement = Build.Add<GaussianMovement>("Plane", null, new Vector3(0f, 12f, 516f));
        movement.leanPosition = Build.Object("PlaneModel", movement.transform).transform;
        movement.radius = 2f;
        movement.speed = 1f;
        movement.quake = 0.5f;
        movement.smoothTime = 0.5f;
        movement.leanAmount = 10f;
        scene.plane = movement.gameObject;
        scene.planeTransform = movement.transform;
        scene.planeMovement = movement;
        // Both explosion sources are children of the plane, so the sound follows it as it moves.
        scene.explosionSound = new[] { Build.Add<AudioSource>("ExplosionSound1", movement.transform), Build.Add<AudioSource>("ExplosionSound2", movement.transform) };

        var trail = Build.Add<BulletTrailManager>("BulletTrailManager");
        var explosions = Build.Add<Pool>("ExplosionMissile", trail.transform);
        explosions.prefab = Build.Prefab("ExplosionMissile", root =>
        {
            root.AddComponent<ParticleEventElement>().particle = root.AddComponent<ParticleSystem>();
        });
        explosions.count = 8;
        // The pool creates its eight explosions itself on start.
        Build.Set(explosions, "initOnStart", true);
        trail.explosionMissile = explosions;
        trail.customParticle = new GameObject[3];
        for (int i = 0; i < trail.customParticle.Length; i++)
        {
            trail.customParticle[i] = Build.Object("CustomParticle" + (i + 1), trail.transform);
            trail.customParticle[i].AddComponent<ParticleSystem>();
        }
        scene.trail = trail;

        // The credits are parented to the main camera 3 units ahead, so they stay in view however
        // the head turns and the rig moves.
        Transform credits = Build.Object("Credits", rig.mainCamera.transform, new Vector3(0f, 0f, 3f)).transform;
        scene.groupCredits = new CanvasGroup[endingCredits.Length];
        for (int i = 0; i < endingCredits.Length; i++)
        {
            GameObject credit = Build.Object("Credit" + (i + 1), credits);
            credit.AddComponent<Text>().text = endingCredits[i];
            scene.groupCredits[i] = credit.AddComponent<CanvasGroup>();
            // Every credit starts fully transparent; only alpha hides it, and the object stays
            // active.
            scene.groupCredits[i].alpha = 0f;
        }
    }

    /// <summary>
    /// The congratulations panel: two typed texts, then an Exit control held with the gaze, or
    /// tapped on the phone screen, to go back to the main menu.
    /// </summary>
    static void GameOver()
    {
        CameraRig(Vector3.zero);
        var scene = Build.Add<GameSceneGameOver>("GameSceneGameOver");
        var ui = Build.Add<GameInterfaceGameOver>("GameOverInterface");
        scene.UIGameOver = ui;
        ui.scene = scene;
        GameObject root = Build.Object("GameOver", ui.transform, new Vector3(0f, 0f, 3f));
        // The panel starts inactive.
        root.SetActive(false);
        Build.Set(ui, "textCongrat", Typo("Congratulations", root.transform, 0.4f, "Congratulations!"));
        Build.Set(ui, "textDesc", Typo("Description", root.transform, 0.1f, "You have destroyed the drone plane."));
        // A tap and a hold reach the same handler: once as the tap action given here, and again
        // through the OnHold listener below.
        VRUserInterface exit = Build.Button("Exit", root.transform, new Vector3(0f, -0.4f, 0f), ui.OnButtonExitHold);
        exit.hold = true;
        exit.OnHold = new UnityEvent();
        exit.OnHold.AddListener(ui.OnButtonExitHold);
        Build.Set(ui, "groupButton", exit.gameObject.AddComponent<CanvasGroup>());
        Panel(ui, root, root.AddComponent<CanvasGroup>(), exit);
    }

    /// <summary>
    /// Typed text at height _y in _parent. playOnAwake is off, so nothing types until it is
    /// started.
    /// </summary>
    static TextAnimationTypo Typo(string _name, Transform _parent, float _y, string _value)
    {
        var typo = Build.Add<TextAnimationTypo>(_name, _parent, new Vector3(0f, _y, 0f));
        Build.Set(typo, "text", typo.gameObject.AddComponent<Text>());
        Build.Set(typo, "playOnAwake", false);
        typo.valueText = _value;
        return typo;
    }
}
