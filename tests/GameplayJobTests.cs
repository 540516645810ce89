using System.Linq;
using TalteBex;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 8 to 13: the stages played through the Player, in the phone-screen mode (touch and the
/// on-screen buttons) and in the VR modes (look, then Mouse0 pressed or held, or the joystick's
/// buttons).
/// </summary>
public class GameplayJobTests
{
    /// <summary>
    /// Starts the Player in _mode and plays from the menu into stage _stage: New Game for the
    /// first, the saved continue point for the others.
    /// </summary>
    static Play Stage(int _stage, GameOption.GameControllerMode _mode = GameOption.GameControllerMode.PhoneScreen)
    {
        GameOption.ControllerMode = _mode;
        BulletTimeManager.BulletTimeCount = 0;
        UnityEngine.Random.InitState(_stage);
        string option = "\"GameOption\":\"{\\\"ControllerMode\\\":\\\"" + _mode + "\\\"}\",";
        string save = "\"GameplayScore\":\"{\\\"stageScore\\\":{},\\\"continueStage\\\":\\\"Stage0" + _stage + "Scene\\\",\\\"isCheater\\\":false}\"";
        var play = new Play("{" + option + save + "}");
        string button = _stage == 1 ? "NewGame" : "Continue";
        if (_mode == GameOption.GameControllerMode.PhoneScreen)
            Run(play, "wait 4", "touch Start", "wait 1", "touch " + button, "wait 4");
        else
            Run(play, "wait 4", "look Start", "press Mouse0", "wait 1", "look " + button, "press Mouse0", "wait 4");
        return play;
    }

    static GameplayManager Game
    {
        get { return Singleton<GameplayManager>.Instance; }
    }

    static PlayerController Player
    {
        get { return Game.player; }
    }

    /// <summary>
    /// Stands the player on the first node of sequence _sequence, as walking there through the
    /// earlier sequences would, so a test reaches a later wave without playing the ones before.
    /// </summary>
    static void Enter(Play _play, int _sequence)
    {
        StageManager stage = Game.stage;
        stage.MovePlayerToNode(stage.stageSequences[_sequence].listNodePlayer[0]);
        Run(_play, "wait 0.1");
    }

    /// <summary>
    /// Where a pickup dropped by a soldier's death lands, three metres in front of the player.
    /// </summary>
    static Vector3 Front
    {
        get { return Player.transform.position + new Vector3(0f, -1.65f, 3f); }
    }

    /// <summary>
    /// Runs the command lines and returns what they printed, which must hold no exception.
    /// </summary>
    static string Run(Play _play, params string[] _lines)
    {
        string printed = _play.Run(_lines);
        Assert.DoesNotContain("Exception", printed);
        return printed;
    }

    static int Count<T>(System.Func<T, bool> _where) where T : Component
    {
        return Engine.ActiveObjects().Select(go => go.GetComponent<T>()).Count(c => c != null && _where(c));
    }

    [Fact]
    public void EachStageStartsOnItsFirstNodeAndTappingALitNodeMovesThereAndStartsItsWaves()
    {
        Play play = null;
        for (int stage = 1; stage <= 4; stage++)
        {
            play = Stage(stage);
            string start = Run(play, "show");
            Assert.Contains("Scenes: Stage0" + stage + "Scene, CoreGame", start);
            Assert.Contains("Text Ammo: 10/-", start);
            Assert.Equal(Player.playerWeapon.Pistol.weapon, Player.playerWeapon.currentWeapon);
            Assert.Equal(100f, Player.stat.Health);
            Assert.Equal(Game.stage.stageSequences[0].listNodePlayer[0], Game.stage.activeNodePlayer);
            Assert.Equal(Game.stage.activeNodePlayer.transform.position + GameplayManager.PlayerOffset, Player.transform.position);
        }

        // Stage 4 opens on a node with no waves: once that is over the next node lights, with
        // arrows running to it.
        Assert.Contains("Aim Node1 ", Run(play, "show"));
        Assert.True(Count<WaypointArrow>(a => a.enabled) > 0);
        string moved = Run(play, "touch Node1", "wait 3", "show");
        StageNodePlayer node = Game.stage.stageSequences[1].listNodePlayer[0];
        Assert.Equal(node, Game.stage.activeNodePlayer);
        Assert.Equal(node.transform.position + GameplayManager.PlayerOffset, Player.transform.position);
        Assert.DoesNotContain("Aim Node1 ", moved);
        Assert.Contains("Aim AssaultBody", moved);
        Assert.True(Game.stage.activeSequence.IsActivating);
        Assert.False(Game.stage.stageSequences[0].linkWaypointEffector[0].enabled);
    }

    [Fact]
    public void WavesSpawnEverySoldierTypeRunningItsAI()
    {
        // The player keeps down behind the bunker, the joystick's duck button held.
        Play play = Stage(4, GameOption.GameControllerMode.Joystick);
        Enter(play, 2);
        string shown = Run(play, "hold JoystickButton2 12", "show");
        Assert.Contains("Aim RobotBody", shown);
        Assert.Contains("Aim RobotShield", shown);
        Assert.Contains("Aim RPGSoldierBody", shown);
        Assert.Contains("Aim AssaultBody", shown);
        Assert.Contains("Aim SniperBody", shown);
        // The soldiers ran from their spawn points to cover and shot at the player.
        StageSequence sequence = Game.stage.activeSequence;
        Assert.Contains(Engine.ActiveObjects(), go => go.GetComponent<EntityEnemy>() != null && sequence.listNodeAI.Any(n => n.bunker.transform.position == go.transform.position));
        Assert.True(Count<PlayerWarningListener>(w => w.enabled) + Game.gameplayStat.currentStat.PlayerHitCount > 0);

        // Spheres drift to their nodes and launch homing spheres at the player.
        Enter(play, 5);
        Assert.Contains("Aim SphereBody", Run(play, "hold JoystickButton2 2", "show"));
        for (int i = 0; i < 10 && !Run(play, "show").Contains("Aim HomingSphere"); i++)
            Run(play, "hold JoystickButton2 1");
        Assert.Contains("Aim HomingSphere", Run(play, "show"));
    }

    [Fact]
    public void ShootingHitsKillsAndScoresAndEachWeaponFiresReloadsAndFallsBack()
    {
        Play play = Stage(2, GameOption.GameControllerMode.Cardboard);
        Run(play, "look Node1", "press Mouse0", "wait 3");
        string killed = Run(play, "look AssaultHead", "press Mouse0", "wait 0.3", "press Mouse0", "wait 0.2", "show");
        Assert.Contains("Text Ammo: 8/-", killed);
        Assert.Contains("Text Score: +200", killed);
        Assert.Contains("Text Critical: CRITICAL", killed);
        Assert.Equal(200, Game.gameplayStat.currentStat.PlayerScore);
        Run(play, "wait 1");
        Assert.Equal(1, Game.gameplayStat.currentStat.PlayerKillStreak);
        Assert.Contains("Text Ammo: 10/-", Run(play, "hold Mouse0 1", "wait 2", "show"));

        // The RPG lying at the next node, then a rifle, a blast gun and a machine gun dropped in
        // front of the player.
        Enter(play, 2);
        Assert.Contains("Text Ammo: 1/4", Run(play, "look Item", "press Mouse0", "wait 0.5", "show"));
        Assert.Contains("Text Ammo: RELOAD", Run(play, "press Mouse0", "wait 2", "show"));
        Assert.Contains("Text Ammo: 1/3", Run(play, "hold Mouse0 1", "wait 2", "show"));
        StageBaseEntity.Instance.SpawnItemAssultRifle(Front);
        Assert.Contains("Text Ammo: 30/60", Run(play, "look Item", "press Mouse0", "wait 0.5", "show"));
        Assert.Contains("Text Ammo: 27/60", Run(play, "press Mouse0", "wait 1", "show"));
        StageBaseEntity.Instance.SpawnItemBlastGun(Front);
        Assert.Contains("Text Ammo: 4/0", Run(play, "look Item", "press Mouse0", "wait 0.5", "show"));
        Assert.Contains("Text Ammo: 3/0", Run(play, "press Mouse0", "wait 1.5", "show"));
        StageBaseEntity.Instance.SpawnItemMachineGun(Front, new WeaponStat(15f, 5, 0));
        Assert.Contains("Text Ammo: 5/0", Run(play, "look Item", "press Mouse0", "wait 0.5", "show"));
        // Empty, the machine gun falls back to the pistol.
        Assert.Contains("Text Ammo: 10/-", Run(play, "press Mouse0", "wait 2", "show"));
        Assert.Equal(Player.playerWeapon.Pistol.weapon, Player.playerWeapon.currentWeapon);
    }

    [Fact]
    public void HitsHurtWarnAndResetTheStreakDuckingBehindTheBunkerShieldsAndHealthComesBack()
    {
        // With a joystick, holding the duck button ducks at once.
        Play play = Stage(4, GameOption.GameControllerMode.Joystick);
        Run(play, "look Node1", "press Mouse0", "wait 11");
        Assert.True(Player.stat.Health < 100f);
        Assert.True(Count<PlayerWarningListener>(w => w.enabled) + Game.gameplayStat.currentStat.PlayerHitCount > 0);
        Assert.Equal(0, Game.gameplayStat.currentStat.PlayerKillStreak);

        // Behind the node's bunker no hit lands, and after a pause in the hits health comes back.
        int hits = Game.gameplayStat.currentStat.PlayerHitCount;
        float health = Player.stat.Health;
        Run(play, "hold JoystickButton2 8");
        Assert.Equal(hits, Game.gameplayStat.currentStat.PlayerHitCount);
        Assert.True(Player.stat.Health > health);
        Assert.False(Game.stage.activeNodePlayer.bunker.IsDead);
    }

    [Fact]
    public void ABombSlowsTimeAndSoundUntilItIsShotDown()
    {
        Play play = Stage(4, GameOption.GameControllerMode.Cardboard);
        Run(play, "look Node1", "press Mouse0");
        for (int i = 0; i < 60 && Time.timeScale == 1f; i++)
            Run(play, "hold Mouse0 0.5");
        Assert.Equal(0.5f, Time.timeScale);
        float pitch;
        Singleton<AudioManager>.Instance.mixer.GetFloat("SFXPitch", out pitch);
        Assert.Equal(0.5f, pitch);
        Assert.Contains("Aim Bomb", Run(play, "show"));

        string after = Run(play, "wait 0.5", "look Bomb", "press Mouse0", "wait 0.5", "show");
        Assert.DoesNotContain("Aim Bomb", after);
        Assert.Equal(1f, Time.timeScale);
        Singleton<AudioManager>.Instance.mixer.GetFloat("SFXPitch", out pitch);
        Assert.Equal(1f, pitch);
    }

    [Fact]
    public void TheTutorialTeachesShootingReloadingAndMovingInTheControllersWords()
    {
        Play play = Stage(1);
        Assert.Contains("Text OverlayText: Aim this barrel by moving Aim button / Tap the Shoot button / to shoot this barrel.", Run(play, "wait 2", "show"));
        Assert.Contains("Text OverlayText: Tap reload button to reload. / Hold crouch button to crouch.", Run(play, "touch Shoot", "wait 2", "show"));
        Assert.Contains("Text OverlayText: Aim this barrel again / and shoot by tap shoot button.", Run(play, "touch Reload", "wait 2", "show"));
        string lit = Run(play, "touch Shoot", "wait 3", "show");
        Assert.DoesNotContain("Aim Barrel", lit);
        Assert.Contains("Text OverlayText: Tap the screen on the light / to move your position.", lit);
        Assert.Contains("Aim Node1 28.0m", lit);
        Assert.Contains("Text OverlayText: Enemies are coming! / Shoot him!", Run(play, "touch Node1", "wait 3", "show"));

        Play cardboard = Stage(1, GameOption.GameControllerMode.Cardboard);
        Assert.Contains("Text OverlayText: Tap the Cardboard button / to shoot this barrel.", Run(cardboard, "wait 2", "show"));
    }
}
