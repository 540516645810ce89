using System.Linq;
using TalteBex;
using UnityEngine;
using Xunit;
using static StageTest;

/// <summary>
/// Jobs 8 to 13: the stages played through the Player, in the phone-screen mode (touch and the
/// on-screen buttons) and in the VR modes (look, then Mouse0 pressed or held, or the joystick's
/// buttons).
/// </summary>
public class GameplayJobTests
{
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

        // A boss's missile left to land hurts the standing player with its blast.
        play = Stage(1);
        StageBaseEntity.Instance.LaunchRocketMissileBoss(Player.transform.position + new Vector3(0f, 0f, 10f), Quaternion.LookRotation(-Vector3.forward), Player.duckTransform);
        Run(play, "wait 2");
        Assert.True(Player.stat.Health < 100f);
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
