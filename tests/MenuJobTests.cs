/*
 * Drives the Player from boot through the main menu's screens, each test starting a fresh Play and
 * checking the printed "Scenes", "Aim" and "Text" lines. Play writes the prefs JSON it is given to
 * a new temporary file and points PLAYERPREFS_PATH at it, so each test starts from its own save.
 * GameOption is static and outlives a Play, so InitialOptions puts its fields back where the
 * options test has changed them. Save builds the saved score and continue point that Continue and
 * mission select read.
 */
using System;
using System.IO;
using TalteBex;
using UnityEngine;
using Xunit;

public class MenuJobTests
{
    /// <summary>
    /// A save holding a stage score and a continue point, as GameplayStatManager writes it.
    /// </summary>
    static string Save(string _scores, string _continueStage)
    {
        // The GameplayScore value is itself a JSON string inside the outer JSON, so its quotes are
        // escaped once more; _scores goes in as given and must already carry that escaping.
        // Save("", "Stage03Scene") gives an empty stageScore and a continue point of Stage03Scene.
        return "{\"GameplayScore\":\"{\\\"stageScore\\\":{" + _scores + "},\\\"continueStage\\\":\\\"" + _continueStage + "\\\",\\\"isCheater\\\":false}\"}";
    }

    static float MixerBGM()
    {
        float volume;
        // The returned value is the mixer's BGMVol, which the options test expects to be -80 while
        // BGM is off.
        Singleton<AudioManager>.Instance.mixer.GetFloat("BGMVol", out volume);
        return volume;
    }

    /// <summary>
    /// The options a new start of the Player begins with, before any profile is loaded.
    /// </summary>
    static void InitialOptions()
    {
        // Without this reset, a later Play would start from whatever mode, keys and sound the last
        // test left behind.
        GameOption.ControllerMode = GameOption.GameControllerMode.PhoneScreen;
        GameOption.KeyInteract = KeyCode.JoystickButton0;
        GameOption.KeyShoot = KeyCode.JoystickButton1;
        GameOption.KeyReload = KeyCode.JoystickButton3;
        GameOption.KeyDuck = KeyCode.JoystickButton2;
        GameOption.BGM = true;
        GameOption.SFX = true;
    }

    [Fact]
    public void BootShowsTheMainMenu()
    {
        var play = new Play();
        // Four seconds carry the boot into the main menu; the New Game choice stays hidden until
        // Start is touched.
        string shown = play.Run("wait 4", "show");
        Assert.Contains("Scenes: MainMenu", shown);
        Assert.Contains("Aim Start 3.0m", shown);
        Assert.Contains("Aim Configuration", shown);
        Assert.Contains("Aim Credits", shown);
        Assert.DoesNotContain("Text NewGame", shown);
    }

    [Fact]
    public void OptionsAreChangedSavedAndAppliedAtTheNextStart()
    {
        var play = new Play();
        // Shoot is rebound to Space and Default is then touched, so "Button 1" shows Default put
        // the shoot key back.
        play.Run("wait 4", "touch Configuration", "wait 2.5", "touch Shoot", "press Space", "touch Default");
        Assert.Contains("Text Shoot: Button 1", play.Run("show"));
        // Each VR mode must be applied for the next gaze and press to reach its button.
        string shown = play.Run("touch BGM", "touch SFX", "touch Interact", "press E", "touch Shoot", "press Space",
            "touch Reload", "press R", "touch Duck", "press Q", "touch Phone", "look PhoneController", "press Mouse0",
            "look GearVR", "press Mouse0", "look GearVRJoystick", "press Mouse0", "look Cardboard", "press Mouse0", "show");
        Assert.Contains("Text Interact: E", shown);
        Assert.Contains("Text Shoot: Space", shown);
        Assert.Contains("Text Reload: R", shown);
        Assert.Contains("Text Duck: Q", shown);
        Assert.Contains("Text BGMOff: BGM off", shown);
        Assert.Contains("Text SFXOff: SFX off", shown);
        // The selected mode's button is no longer an aim target, so its absence shows Cardboard is
        // now in use.
        Assert.DoesNotContain("Aim Cardboard ", shown);
        Assert.Equal(-80f, MixerBGM());
        // The mode is now Cardboard, so Back is reached by gaze and Mouse0 rather than a touch.
        Assert.Contains("Aim Start", play.Run("look Back", "press Mouse0", "wait 3.5", "show"));

        // A new start of the Player begins from the options' initial values, then loads the save.
        string prefs = File.ReadAllText(Environment.GetEnvironmentVariable("PLAYERPREFS_PATH"));
        // The second Play must start from the initial values, so only the saved profile can bring
        // back E, BGM off and Cardboard.
        InitialOptions();
        play = new Play(prefs);
        // In Cardboard mode a touch no longer presses Configuration, so the options screen with
        // its Back button does not open.
        Assert.DoesNotContain("Text Back", play.Run("wait 4", "touch Configuration", "wait 2.5", "show"));
        // BGM off is applied from the profile at start, before the options screen is ever opened.
        Assert.Equal(-80f, MixerBGM());
        shown = play.Run("look Configuration", "press Mouse0", "wait 2.5", "show");
        Assert.Contains("Text Interact: E", shown);
        Assert.Contains("Text BGMOff: BGM off", shown);
        Assert.DoesNotContain("Aim Cardboard ", shown);
        // Default applies and redraws the defaults' mode and sound.
        shown = play.Run("look Default", "press Mouse0", "wait 1", "show");
        Assert.Contains("Text BGMOn: BGM on", shown);
        Assert.Contains("Aim Cardboard ", shown);
        Assert.DoesNotContain("Aim PhoneScreen ", shown);
        InitialOptions();
    }

    [Fact]
    public void NewGameLoadsTheFirstStage()
    {
        var play = new Play();
        string shown = play.Run("wait 4", "touch Start", "wait 0.5", "show");
        Assert.Contains("Aim NewGame", shown);
        // No continue point is saved here, so only New Game is offered.
        Assert.DoesNotContain("Aim Continue", shown);
        Assert.Contains("Loaded scene Stage01Scene", play.Run("touch NewGame", "wait 3"));
    }

    [Fact]
    public void ContinueLoadsTheSavedStage()
    {
        var play = new Play(Save("", "Stage03Scene"));
        Assert.Contains("Aim Continue", play.Run("wait 4", "touch Start", "wait 0.5", "show"));
        Assert.Contains("Loaded scene Stage03Scene", play.Run("touch Continue", "wait 3"));
    }

    [Fact]
    public void MissionSelectUnlocksByScoreAndLoadsTheStage()
    {
        // A Stage01 best of 1234 with rank 4 is expected to show as "A", to unlock mission 2 and
        // to leave mission 3 locked.
        var play = new Play(Save("\\\"Stage01\\\":{\\\"final\\\":1234,\\\"rank\\\":4}", ""));
        string shown = play.Run("wait 4", "touch Start", "wait 0.5", "touch Missions", "wait 5", "show");
        Assert.Contains("Text Score1: 1234", shown);
        Assert.Contains("Text Rank1: A", shown);
        Assert.Contains("Aim Mission2", shown);
        Assert.Contains("Text Locked3: Locked", shown);
        Assert.DoesNotContain("Aim Mission3", shown);
        Assert.DoesNotContain("Aim Play2", shown);
        // Play2 becomes an aim target only after Mission2 is chosen.
        Assert.Contains("Aim Play2", play.Run("touch Mission2", "wait 1", "show"));
        Assert.Contains("Loaded scene Stage02Scene", play.Run("touch Play2", "wait 3"));
    }

    [Fact]
    public void StoryTypesThePagesThenLoadsTheFirstStage()
    {
        var play = new Play();
        string shown = play.Run("wait 4", "touch Start", "wait 0.5", "touch Story", "wait 5", "show");
        Assert.Contains("Text Lore: Lore page 1.", shown);
        Assert.Contains("Aim Next", shown);
        Assert.Contains("Text Lore: Lore page 2.", play.Run("touch Next", "wait 2", "show"));
        Assert.Contains("Loaded scene Stage01Scene", play.Run("touch Next", "wait 2", "touch Next", "wait 3"));
    }

    [Fact]
    public void CreditsRevealBillboardsAndExitToTheMenu()
    {
        var play = new Play();
        // Touching Billboard2 reveals only its own credit and removes it as a target; Credit1
        // stays hidden.
        string shown = play.Run("wait 4", "touch Credits", "wait 4", "touch Billboard2", "wait 1.5", "show");
        Assert.Contains("Scenes: Credits", shown);
        Assert.Contains("Text Credit2: Art", shown);
        Assert.DoesNotContain("Text Credit1", shown);
        Assert.DoesNotContain("Aim Billboard2", shown);
        Assert.Contains("Loaded scene MainMenu", play.Run("touch Exit", "wait 3"));
    }
}
