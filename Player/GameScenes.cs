using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// The scenes of the build, by the names and build indices of UnityConstants.Scenes, each with
/// what its scripts use. No scene files exist: each is built here when it is loaded, with blank
/// placeholders for the art.
/// </summary>
public static partial class GameScenes
{
    /// <summary>
    /// Keys must match the field names of UnityConstants.Scenes exactly. A scene with no entry is
    /// still registered and is built empty. A repeated key throws when the class is first used.
    /// </summary>
    static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>
    {
        { "Initialize", Initialize },
        { "MainMenu", MainMenu },
        { "IntroMission", IntroMission },
        { "IntroStory", IntroStory },
        { "Credits", Credits },
        { "CoreGame", CoreGame },
        { "Stage01Scene", Stage01Scene },
        { "Stage02Scene", Stage02Scene },
        { "Stage03Scene", Stage03Scene },
        { "Stage04Scene", Stage04Scene },
        { "EndingScene", EndingScene },
        { "GameOver", GameOver },
    };

    public static void Register()
    {
        // Each field's name is the scene name and its value, cast to int, is the build index. A
        // field that is not a static int throws here.
        foreach (FieldInfo f in typeof(UnityConstants.Scenes).GetFields())
        {
            string name = f.Name;
            // Declared inside the loop so each closure keeps its own builder. It stays null when
            // the scene has none.
            Action build;
            builders.TryGetValue(name, out build);
            Engine.RegisterScene(name, (int)f.GetValue(null), () =>
            {
                // Begin and Fill bracket every scene, even one with no builder.
                Build.Begin();
                if (build != null)
                    build();
                Build.Fill();
            });
        }
    }

    /// <summary>
    /// The view every scene has: the Cardboard rig with its head, the main camera with the gaze
    /// pointer, cursor and fading, touch input, the audio, and the area manager.
    /// </summary>
    static CardboardOptionController CameraRig(Vector3 _position)
    {
        GameObject rig = Build.Object("GvrMain", null, _position);
        var viewer = rig.AddComponent<GvrViewer>();
        var options = rig.AddComponent<CardboardOptionController>();
        GameObject head = Build.Object("Head", rig.transform);
        var gvrHead = head.AddComponent<GvrHead>();
        var look = head.AddComponent<ControllerLook>();
        var gyroscope = head.AddComponent<ControllerGyroscope>();
        Build.Set(gyroscope, "thistransform", head.transform);
        GameObject cameraObject = Build.Object("Main Camera", head.transform);
        // The tag lets Camera.main find this camera.
        cameraObject.tag = "MainCamera";
        var cam = cameraObject.AddComponent<Camera>();
        cameraObject.AddComponent<StereoController>();
        var vrCamera = cameraObject.AddComponent<VRCamera>();
        vrCamera.layermaskUI = UnityConstants.Layers.UIMask;
        // Gaze tests UI on one mask and the world (floor, scene, enemies, props) on the other.
        // Shields are in neither.
        vrCamera.layermaskObject = UnityConstants.Layers.FloorMask | UnityConstants.Layers.SceneMask | UnityConstants.Layers.EnemyMask | UnityConstants.Layers.ObjectMask;
        // Touch input only hits the UI layer.
        cameraObject.AddComponent<VRTouchScreen>().layermaskUI = UnityConstants.Layers.UIMask;
        var cursor = Build.Add<VRCameraCursor>("Cursor", cameraObject.transform);
        Build.Set(cursor, "rootCursor", cursor.transform);
        Build.Set(cursor, "rootCamera", cameraObject.transform);
        vrCamera.cursor = cursor;
        vrCamera.fading = Build.Add<VRCameraFading>("Fading", cameraObject.transform);
        options.viewer = viewer;
        options.head = gvrHead;
        options.mainCamera = cam;
        options.controllerLook = look;
        // Each call also adds an AudioManager and a SceneAreaManager, so a scene should build only
        // one rig.
        Audio();
        Build.Add<SceneAreaManager>("SceneAreaManager");
        return options;
    }

    /// <summary>
    /// The audio manager with two music sources and four pools of sound sources.
    /// </summary>
    static void Audio()
    {
        var audio = Build.Add<AudioManager>("AudioManager");
        audio.mixer = new AudioMixer();
        // Two music sources, BGM0 and BGM1.
        audio.sourcesBGM = new[] { Build.Add<AudioSource>("BGM0", audio.transform), Build.Add<AudioSource>("BGM1", audio.transform) };
        audio.sfxNormal = SoundPool("Normal", audio.transform);
        audio.sfxGunShot = SoundPool("GunShot", audio.transform);
        audio.sfxExplosion = SoundPool("Explosion", audio.transform);
        audio.sfxNoPitch = SoundPool("NoPitch", audio.transform);
    }

    /// <summary>
    /// Four AudioEvent objects per pool, named after it: "GunShot0" to "GunShot3".
    /// </summary>
    static PoolList SoundPool(string _name, Transform _parent)
    {
        var pool = Build.Add<PoolList>(_name, _parent);
        pool.list = new List<GameObject>();
        for (int i = 0; i < 4; i++)
            pool.list.Add(Build.Add<AudioEvent>(_name + i, pool.transform).gameObject);
        return pool;
    }

    /// <summary>
    /// A panel of the menus: its root and canvas group, and the GameInterface buttons list.
    /// </summary>
    static void Panel(GameInterface _ui, GameObject _root, CanvasGroup _group, params VRUserInterface[] _buttons)
    {
        // Fields are written by name, so "root", "group" and "buttons" must match the
        // GameInterface fields. The buttons keep the order they are passed in.
        Build.Set(_ui, "root", _root);
        Build.Set(_ui, "group", _group);
        Build.Set(_ui, "buttons", _buttons);
    }

    static void Initialize()
    {
        Build.Add<GameSceneInitialize>("GameSceneInitialize");
        CameraRig(Vector3.zero);
    }

    static void MainMenu()
    {
        CameraRig(Vector3.zero);
        var scene = Build.Add<GameSceneMainMenu>("GameSceneMainMenu");
        scene.optionManager = Build.Add<GameOptionManager>("GameOptionManager");

        var menu = Build.Add<GameInterfaceMainMenu>("MainMenuInterface");
        scene.UIMainMenu = menu;
        menu.scene = scene;
        // Panels sit 3 units ahead of their interface and start inactive.
        GameObject root = Build.Object("MainMenu", menu.transform, new Vector3(0f, 0f, 3f));
        root.SetActive(false);
        Panel(menu, root, root.AddComponent<CanvasGroup>(),
            Build.Button("Start", root.transform, new Vector3(0f, 0.3f, 0f), menu.OnButtonStart),
            Build.Button("Configuration", root.transform, new Vector3(0f, 0f, 0f), menu.OnButtonConfiguration),
            Build.Button("Credits", root.transform, new Vector3(0f, -0.3f, 0f), menu.OnButtonCredits));
        // The story panel sits 1 unit to the right of the main buttons and starts transparent.
        GameObject story = Build.Object("StoryPanel", root.transform, new Vector3(1f, 0f, 0f));
        var groupStory = story.AddComponent<CanvasGroup>();
        groupStory.alpha = 0f;
        Build.Set(menu, "groupStory", groupStory);
        Build.Set(menu, "startButtonGroup", new[]
        {
            Build.Button("NewGame", story.transform, new Vector3(0f, 0.3f, 0f), menu.OnButtonNewGame),
            Build.Button("Missions", story.transform, new Vector3(0f, -0.3f, 0f), menu.OnButtonStageSelect),
            Build.Button("Story", story.transform, new Vector3(0f, -0.6f, 0f), () => scene.GoToScene("IntroStory")),
        });
        // Continue sits at the story panel's centre and has a CanvasGroup of its own.
        VRUserInterface buttonContinue = Build.Button("Continue", story.transform, Vector3.zero, menu.OnButtonContinue);
        Build.Set(menu, "buttonContinue", buttonContinue);
        Build.Set(menu, "buttonGroupContinue", buttonContinue.gameObject.AddComponent<CanvasGroup>());

        var config = Build.Add<GameInterfaceConfiguration>("ConfigurationInterface");
        scene.UIConfig = config;
        config.scene = scene;
        GameObject configRoot = Build.Object("Configuration", config.transform, new Vector3(0f, 0f, 3f));
        configRoot.SetActive(false);
        // Controller modes form a grid 0.6 apart: five across at y 0.6 from x -1.2 to 1.2, then
        // two at y 0.3. Both joystick modes call the same handler.
        var modes = new[]
        {
            ConfigButton(config, configRoot.transform, "Phone", "buttonPhone", config.OnButtonControllerPhone, -1.2f, 0.6f),
            ConfigButton(config, configRoot.transform, "PhoneScreen", "buttonPhoneScreen", config.OnButtonControllerPhoneScreen, -0.6f, 0.6f),
            ConfigButton(config, configRoot.transform, "PhoneController", "buttonPhoneController", config.OnButtonControllerPhoneController, 0f, 0.6f),
            ConfigButton(config, configRoot.transform, "Cardboard", "buttonCardboard", config.OnButtonControllerCardboard, 0.6f, 0.6f),
            ConfigButton(config, configRoot.transform, "CardboardJoystick", "buttonCardboardJoystick", config.OnButtonControllerJoystick, 1.2f, 0.6f),
            ConfigButton(config, configRoot.transform, "GearVR", "buttonGearVR", config.OnButtonControllerGearVR, -1.2f, 0.3f),
            ConfigButton(config, configRoot.transform, "GearVRJoystick", "buttonGearVRJoystick", config.OnButtonControllerJoystick, -0.6f, 0.3f),
        };
        // BGM, SFX and Default finish the y 0.3 row. The four key buttons run along y 0 from x
        // -1.2, with Back at x 1.2.
        var others = new[]
        {
            Build.Button("BGM", configRoot.transform, new Vector3(0f, 0.3f, 0f), config.OnButtonBGM),
            Build.Button("SFX", configRoot.transform, new Vector3(0.6f, 0.3f, 0f), config.OnButtonSFX),
            Build.Button("Default", configRoot.transform, new Vector3(1.2f, 0.3f, 0f), config.OnButtonSetupDefault),
            KeyButton(config, configRoot.transform, "Interact", "textButtonInteract", config.OnButtonSetupControllerInteract, -1.2f),
            KeyButton(config, configRoot.transform, "Shoot", "textButtonShoot", config.OnButtonSetupControllerShoot, -0.6f),
            KeyButton(config, configRoot.transform, "Reload", "textButtonReload", config.OnButtonSetupControllerReload, 0f),
            KeyButton(config, configRoot.transform, "Duck", "textButtonDuck", config.OnButtonSetupControllerDuck, 0.6f),
            Build.Button("Back", configRoot.transform, new Vector3(1.2f, 0f, 0f), config.OnButtonExit),
        };
        // Panel button order is the seven modes first, then the eight others, fifteen in all.
        var buttons = new List<VRUserInterface>(modes);
        buttons.AddRange(others);
        Panel(config, configRoot, configRoot.AddComponent<CanvasGroup>(), buttons.ToArray());
        // Each name is "sprite", a three-letter channel and a state: "spriteBGMOn" makes object
        // "BGMOn" with text "BGM on".
        foreach (string sprite in new[] { "spriteBGMOn", "spriteBGMOff", "spriteSFXOn", "spriteSFXOff" })
        {
            GameObject icon = Build.Object(sprite.Substring(6), configRoot.transform);
            icon.AddComponent<Text>().text = sprite.Substring(6, 3) + " " + sprite.Substring(9).ToLower();
            Build.Set(config, sprite, icon);
        }
    }

    static VRUserInterface ConfigButton(GameInterfaceConfiguration _config, Transform _root, string _name, string _field, UnityEngine.Events.UnityAction _onTap, float _x, float _y)
    {
        VRUserInterface button = Build.Button(_name, _root, new Vector3(_x, _y, 0f), _onTap);
        Build.Set(_config, _field, button);
        // The background field is "bg" plus the field name with its first letter raised:
        // "buttonPhone" gives "bgButtonPhone". An empty _field throws.
        Build.Set(_config, "bg" + char.ToUpper(_field[0]) + _field.Substring(1), button.gameObject.AddComponent<Image>());
        return button;
    }

    static VRUserInterface KeyButton(GameInterfaceConfiguration _config, Transform _root, string _name, string _textField, UnityEngine.Events.UnityAction _onTap, float _x)
    {
        VRUserInterface button = Build.Button(_name, _root, new Vector3(_x, 0f, 0f), _onTap);
        // Reads the Text on the button's own object; this is null if there is none.
        Build.Set(_config, _textField, button.GetComponent<Text>());
        return button;
    }
}
