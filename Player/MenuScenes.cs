/*
 * Builds three menu scenes entirely in code. Each method puts a camera rig at the origin, adds the
 * scene's controller, then lays out its widgets about three metres ahead and wires them up.
 * Private fields of the controllers are filled by name through Build.Set, and the buttons made by
 * Build.Button call back into the controller that owns them. Text panels that appear later start
 * at zero alpha.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu scenes beside the main menu: mission select, story and credits.
/// </summary>
public static partial class GameScenes
{
    /// <summary>
    /// Four missions in a row: each has its model to gaze at or touch (details), a lock sign, its
    /// best score and rank, and in its details a Play button loading the stage. Each requires the
    /// one before it.
    /// </summary>
    static void IntroMission()
    {
        CameraRig(Vector3.zero);
        Build.Add<GameSceneIntroMission>("GameSceneIntroMission");
        var select = Build.Add<GameInterfaceMissionSelect>("MissionSelectInterface");
        GameObject root = Build.Object("MissionSelect", select.transform, new Vector3(0f, 0f, 3f));
        root.SetActive(false);
        var missions = new GameInterfaceMissionSelect.GameInterfaceMissionSelectInfoGroup[4];
        var models = new VRUserInterface[missions.Length];
        for (int i = 0; i < missions.Length; i++)
        {
            // A copy of the loop index for the lambdas below. A for loop shares one variable
            // across all its iterations, so capturing i directly would give every mission the
            // final value, 4.
            int id = i;
            string n = (i + 1).ToString();
            // Slots stand one metre apart, centred on the origin: i = 0..3 gives x = -1.5, -0.5,
            // 0.5 and 1.5.
            Transform slot = Build.Object("Slot" + n, root.transform, new Vector3(i - 1.5f, 0f, 0f)).transform;
            models[i] = Build.Button("Mission" + n, slot, new Vector3(0f, 0.5f, 0f), () => select.OnButtonMissionGazeEnter(id));
            // A fresh event replaces whatever OnOver held, so gazing at the model calls only the
            // same handler that a tap does.
            models[i].OnOver = new UnityEngine.Events.UnityEvent();
            models[i].OnOver.AddListener(() => select.OnButtonMissionGazeEnter(id));
            GameObject locked = Build.Object("Locked" + n, slot);
            locked.AddComponent<Text>().text = "Locked";
            GameObject unlocked = Build.Object("Unlocked" + n, slot);
            GameObject details = Build.Object("Details" + n, unlocked.transform, new Vector3(0f, -0.4f, 0f));
            var detailsGroup = details.AddComponent<CanvasGroup>();
            detailsGroup.alpha = 0f;
            Build.Object("Title" + n, details.transform).AddComponent<Text>().text = "Stage 0" + n;
            // Held as object so that the Build.Set calls below all write to this one instance,
            // even if the group is a value type; the cast at the end of the loop reads that
            // instance back into the array. Mission 1 requires nothing. Because i is zero-based,
            // every other mission requires the one before it: i = 2 gives stageID Stage03 and
            // requireStageID Stage02.
            object mission = new GameInterfaceMissionSelect.GameInterfaceMissionSelectInfoGroup
            {
                stageID = "Stage0" + n,
                requireStageID = i == 0 ? string.Empty : "Stage0" + i,
            };
            Build.Set(mission, "object3D", models[i].gameObject);
            Build.Set(mission, "lockGroup", locked);
            Build.Set(mission, "unlockGroup", unlocked);
            Build.Set(mission, "group", detailsGroup);
            Build.Set(mission, "textScore", Build.Object("Score" + n, unlocked.transform, new Vector3(0f, 0.2f, 0f)).AddComponent<Text>());
            Build.Set(mission, "textRank", Build.Object("Rank" + n, unlocked.transform, new Vector3(0f, 0.05f, 0f)).AddComponent<Text>());
            // The Play button loads the scene named after its stage, such as Stage02Scene for the
            // second slot.
            string scene = "Stage0" + n + "Scene";
            Build.Set(mission, "buttonPlay", Build.Button("Play" + n, details.transform, new Vector3(0f, -0.2f, 0f), () => select.OnButtonMissionSelected(scene)));
            Build.Set(mission, "glowAnimator", models[i].gameObject.AddComponent<Animator>());
            missions[i] = (GameInterfaceMissionSelect.GameInterfaceMissionSelectInfoGroup)mission;
        }
        Build.Set(select, "uiInfoGroup", missions);
        Panel(select, root, root.AddComponent<CanvasGroup>(), models);
    }

    /// <summary>
    /// The lore typed out page by page under a Next button; after the last page the first stage
    /// loads.
    /// </summary>
    static void IntroStory()
    {
        CameraRig(Vector3.zero);
        var scene = Build.Add<GameSceneIntroStory>("GameSceneIntroStory");
        var teller = Build.Add<GameInterfaceStoryTeller>("StoryTeller");
        scene.StoryTeller = teller;
        teller.lores = new[] { "Lore page 1.", "Lore page 2.", "Lore page 3." };
        GameObject root = Build.Object("StoryPanel", teller.transform, new Vector3(0f, 0f, 3f));
        var typo = Build.Add<TextAnimationTypo>("Lore", root.transform, new Vector3(0f, 0.3f, 0f));
        Build.Set(typo, "text", typo.gameObject.AddComponent<Text>());
        Build.Set(typo, "playOnAwake", false);
        Build.Set(teller, "typo", typo);
        // Next calls straight into the teller, which is also handed the button itself and a
        // CanvasGroup on it.
        VRUserInterface next = Build.Button("Next", root.transform, new Vector3(0f, -0.3f, 0f), teller.OnButtonNext);
        Build.Set(teller, "buttonNext", next);
        Build.Set(teller, "groupButtonNext", next.gameObject.AddComponent<CanvasGroup>());
    }

    /// <summary>
    /// Billboards facing the viewer, each revealing its credit when touched or gazed and pressed,
    /// and an Exit button back to the main menu.
    /// </summary>
    static void Credits()
    {
        CameraRig(Vector3.zero);
        var scene = Build.Add<GameSceneCredits>("GameSceneCredits");
        scene.optionManager = Build.Add<GameOptionManager>("GameOptionManager");
        string[] credits = { "Programming", "Art", "Music and sound" };
        for (int i = 0; i < credits.Length; i++)
        {
            // Declared null inside the loop and assigned only after the button exists. The tap
            // lambda captures this iteration's variable, not its current value, so any tap
            // arriving later sees the CreditsBillboard added on the next line.
            CreditsBillboard billboard = null;
            // Three billboards at x = -1, 0 and 1, 0.3 m up and 3 m ahead, with no parent.
            VRUserInterface ui = Build.Button("Billboard" + (i + 1), null, new Vector3(i - 1f, 0.3f, 3f), () => billboard.ActiveBillBoard());
            billboard = ui.gameObject.AddComponent<CreditsBillboard>();
            ui.gameObject.AddComponent<BillboardTransform>();
            GameObject credit = Build.Object("Credit" + (i + 1), billboard.transform, new Vector3(0f, -0.2f, 0f));
            var group = credit.AddComponent<CanvasGroup>();
            group.alpha = 0f;
            credit.AddComponent<Text>().text = credits[i];
            Build.Set(billboard, "ui", ui);
            Build.Set(billboard, "group", group);
        }
        VRUserInterface exit = Build.Button("Exit", null, new Vector3(0f, -0.5f, 3f), scene.ExitToMainMenu);
        exit.colliderArea.enabled = true;
    }
}
