using System;
using System.Linq;
using TalteBex;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static StageTest;
using Mode = GameOption.GameControllerMode;

/// <summary>
/// Jobs 14 to 17: the bosses, the stage result, the pause, and death and continue, played through
/// the Player: in a VR mode the gaze aims and Mouse0 shoots, ducks or holds a control; in the
/// phone-screen mode the on-screen buttons and panels are touched.
/// </summary>
public class BossAndResultJobTests
{
    static T Live<T>() where T : Component
    {
        return Engine.ActiveObjects().Select(go => go.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    /// <summary>
    /// The music the audio manager last started.
    /// </summary>
    static string Music
    {
        get
        {
            AudioManager audio = Singleton<AudioManager>.Instance;
            return audio.sourcesBGM[Build.Get<int>(audio, "indexBGM")].clip.name;
        }
    }

    static float BossBar
    {
        get { return Build.Get<CanvasGroup>(VRGameplayBossHealthEffect.Instance, "group").alpha; }
    }

    static WeaponStat armed;
    static bool armedRPG;

    /// <summary>
    /// Drops a machine gun (or an RPG) with _ammo rounds of _damage in front of the player, as a
    /// soldier's death drops a pickup, and takes it with the gaze.
    /// </summary>
    static void Arm(Play _play, float _damage, int _ammo, bool _rpg = false)
    {
        armed = new WeaponStat(_damage, _ammo, 0);
        armedRPG = _rpg;
        Take(_play);
    }

    static void Take(Play _play)
    {
        if (armedRPG)
            StageBaseEntity.Instance.SpawnItemRPG(Front, armed);
        else
            StageBaseEntity.Instance.SpawnItemMachineGun(Front, armed);
        Run(_play, "look Item", "press Mouse0", "wait 0.3");
    }

    /// <summary>
    /// Takes the armed weapon again when the gaze has taken another pickup on the way to a target
    /// (one a minion dropped as the shots killed it), or the weapon has run dry.
    /// </summary>
    static bool Rearm(Play _play)
    {
        PlayerWeapon weapons = Player.playerWeapon;
        WeaponPlayer weapon = armedRPG ? weapons.RPG.weapon : weapons.MachineGun.weapon;
        if (weapons.currentWeapon == weapon && !weapon.IsOutOfAmmo())
            return false;
        Take(_play);
        return true;
    }

    /// <summary>
    /// A tap starts the machine gun's burst; the gaze follows _target until _done, then holding
    /// Mouse0 ducks and stops the burst.
    /// </summary>
    static void Burst(Play _play, string _target, Func<bool> _done)
    {
        for (int i = 0; i < 300 && !_done(); i++)
        {
            if (Rearm(_play) || i == 0)
                Run(_play, "look " + _target, "press Mouse0");
            Run(_play, "look " + _target, "wait 0.1");
        }
        Run(_play, "hold Mouse0 0.5");
    }

    /// <summary>
    /// Fires the RPG at _target, ducking while it is made ready again, until _done.
    /// </summary>
    static void Rockets(Play _play, string _target, Func<bool> _done)
    {
        for (int i = 0; i < 40 && !_done(); i++)
        {
            Rearm(_play);
            Run(_play, "look " + _target, "press Mouse0", "hold Mouse0 1.5");
        }
    }

    /// <summary>
    /// Stays down behind the bunker until _done, for at most _seconds; whether it came.
    /// </summary>
    static bool Duck(Play _play, Func<bool> _done, float _seconds = 20f)
    {
        for (float t = 0f; t < _seconds && !_done(); t += 2f)
            Run(_play, "hold Mouse0 2");
        return _done();
    }

    static bool Shows(Play _play, string _text)
    {
        return Run(_play, "show").Contains(_text);
    }

    /// <summary>
    /// Waits for the result panel's Next, then holds it with the gaze.
    /// </summary>
    static string Next(Play _play)
    {
        return Run(_play, "wait 10", "look Next", "hold Mouse0 0.6", "wait 2");
    }

    /// <summary>
    /// Starts stage _stage in a VR mode and stands on the boss's node _sequence.
    /// </summary>
    static Play Fight(int _stage, int _sequence)
    {
        Play play = Stage(_stage, Mode.Cardboard);
        Enter(play, _sequence);
        return play;
    }

    [Fact]
    public void EachBossWarnsRunsItsPhasesAndDiesAndTheLastClearsStageFourToTheEnding()
    {
        try
        {
            // Stage 1: the sphere shoots bursts, then sweeps its laser, then launches homing
            // spheres.
            Play play = Fight(1, 7);
            Assert.Contains("Text Warning: WARNING", Run(play, "wait 1", "show"));
            Assert.Contains("Aim BossSphereBody", Run(play, "wait 5.5", "show"));
            var sphere = Live<EntitySphere>();
            Assert.Equal("BossMusic", Music);
            Assert.True(BossBar >= 1f);
            Run(play, "wait 5");
            Assert.True(Player.stat.Health < 100f);
            Arm(play, 20f, 3000);
            Burst(play, "BossSphereBody", () => sphere.stat.HealthPercent < 0.75f);
            Assert.Equal(sphere.stat.HealthPercent, Build.Get<Slider>(VRGameplayBossHealthEffect.Instance, "slider").value, 3);
            Assert.True(Duck(play, () => Shows(play, "Text Evade: EVADE!")));
            Burst(play, "BossSphereBody", () => sphere.stat.HealthPercent < 0.35f);
            Assert.True(Duck(play, () => Shows(play, "Aim HomingSphere")));
            Burst(play, "HomingSphere", () => !Shows(play, "Aim HomingSphere"));
            Burst(play, "BossSphereBody", () => sphere.stat.Health == 0f);
            Assert.True(Duck(play, () => Shows(play, "Text HeaderLabel: STAGE CLEAR")));
            Assert.True(Game.gameplayStat.currentStat.PlayerScore >= 500);
            Assert.Equal("Fanfare", Music);
            Run(play, "wait 1");
            Assert.True(BossBar <= 0f);

            // Stage 2: the tank shrugs off the pistol; rockets wear it down through its machine
            // gun, its cannon shells and its shields.
            play = Fight(2, 15);
            Run(play, "wait 6.5");
            var tank = Live<EntityBossTank>();
            Assert.Contains("Text Ammo: 8/-", Run(play, "look BossTankBody", "press Mouse0", "wait 0.3", "look BossTankBody", "press Mouse0", "wait 0.3", "show"));
            Assert.Equal(800f, tank.stat.Health);
            Arm(play, 0f, 20, true);
            Rockets(play, "BossTankBody", () => tank.stat.HealthPercent < 0.9f);
            Assert.True(Duck(play, () => Shows(play, "Aim CannonShell")));
            Rockets(play, "BossTankBody", () => tank.stat.HealthPercent < 0.35f);
            Assert.True(Duck(play, () => Shows(play, "Aim TankShield")));
            Rockets(play, "BossTankBody", () => tank.stat.Health == 0f);
            Assert.True(Duck(play, () => Shows(play, "Text HeaderLabel: STAGE CLEAR")));

            // Stage 3: the helicopter's gatlings, then missile volleys, then napalm, then its
            // crash.
            play = Fight(3, 26);
            Run(play, "wait 6");
            var helicopter = Live<EntityBossDroneHelicop>();
            Run(play, "wait 10");
            Assert.True(Game.gameplayStat.currentStat.PlayerHitCount > 0);
            Arm(play, 20f, 3000);
            Burst(play, "BossHelicopterBody", () => helicopter.stat.HealthPercent < 0.75f);
            Assert.True(Duck(play, () => Shows(play, "Aim Missile")));
            Burst(play, "BossHelicopterBody", () => helicopter.stat.HealthPercent < 0.45f);
            Assert.True(Duck(play, () => Shows(play, "Text Evade: EVADE!")));
            Burst(play, "BossHelicopterBody", () => helicopter.stat.Health == 0f);
            Assert.True(Duck(play, () => Shows(play, "Text HeaderLabel: STAGE CLEAR")));

            // Stage 4: the mini-bosses bring their own music and take it away when they die.
            play = Fight(4, 3);
            Game.stage.stageEvent.ExecuteSequence(Game.stage.stageSequences[3].sequences[1]);
            Run(play, "wait 5.5");
            var miniSphere = Live<EntitySphere>();
            Assert.Equal("BossMusic", Music);
            Arm(play, 20f, 3000);
            Burst(play, "BossSphereBody", () => miniSphere.stat.Health == 0f);
            Assert.True(Duck(play, () => miniSphere == null));
            Run(play, "wait 1");
            Assert.Equal("Stage04Music", Music);

            play = Fight(4, 6);
            var miniTank = Live<EntityBossTank>();
            Assert.Contains("Aim RobotBody", Run(play, "wait 2", "show"));
            // Its robot minions drop machine guns, whose rounds pierce it; the pistol kills the
            // minions, and a duck reloads it.
            PlayerWeapon weapons = Player.playerWeapon;
            for (int i = 0; i < 200 && miniTank.stat.Health > 0f; i++)
            {
                if (weapons.currentWeapon == weapons.MachineGun.weapon)
                    Burst(play, "BossTankBody", () => weapons.currentWeapon != weapons.MachineGun.weapon || weapons.MachineGun.weapon.IsOutOfAmmo() || miniTank.stat.Health == 0f);
                else if (Shows(play, "Aim Item"))
                    Run(play, "look Item", "press Mouse0", "wait 0.3");
                else
                    Run(play, "look RobotHead", "press Mouse0", "wait 0.3", "look RobotHead", "press Mouse0", "hold Mouse0 1");
            }
            Assert.True(Duck(play, () => miniTank == null));

            play = Fight(4, 7);
            Assert.Equal(2, Engine.ActiveObjects().Count(go => go.GetComponent<EntityBossDroneHelicop>() != null));
            Arm(play, 40f, 3000);
            Burst(play, "BossHelicopterBody", () => Live<EntityBossDroneHelicop>() == null);
            Run(play, "wait 1");
            Assert.Equal("Stage04Music", Music);

            // The plane shoots, summons a healer (whose death hurts the plane) and attackers, and
            // its death clears the last stage; Next goes on to the ending.
            play = Fight(4, 10);
            Run(play, "wait 8");
            var plane = Live<EntityBossDronePlane>();
            Arm(play, 10f, 3000);
            // Every 200 health it loses, it summons a healer, then attackers, and waits for them
            // to be gone; its last 200 health go only then. Each is shot as it comes.
            bool healerHurtsIt = false, attacked = false;
            for (int i = 0; i < 60 && !Shows(play, "Text HeaderLabel: STAGE CLEAR"); i++)
            {
                float health = plane.stat.Health;
                if (Live<EntitySphereHealer>() != null)
                {
                    Burst(play, "SphereHealerBody", () => Live<EntitySphereHealer>() == null);
                    healerHurtsIt |= plane.stat.Health < health - 400f;
                }
                else if (Live<EntitySphereAttacker>() != null)
                {
                    attacked = true;
                    Burst(play, "SphereAttackerBody", () => Live<EntitySphereAttacker>() == null);
                }
                else if (plane.stat.Health > 0f)
                    Burst(play, "BossPlaneBody", () => plane.stat.Health == 0f || Live<EntitySphereHealer>() != null || Live<EntitySphereAttacker>() != null);
                else
                    Run(play, "hold Mouse0 2");
            }
            Assert.True(healerHurtsIt);
            Assert.True(attacked);
            Assert.Equal("EndingScene", GameplayStatManager.LoadData().continueStage);
            Assert.Contains("Loaded scene EndingScene", Next(play));
        }
        finally
        {
            GameOption.ControllerMode = Mode.PhoneScreen;
        }
    }

    [Fact]
    public void TheResultCountsUpTheScoreAndRankSavesTheBestAndTheContinuePointAndNextLoadsTheNextStage()
    {
        try
        {
            Play play = Stage(1, Mode.Cardboard, "{\"Stage01\":{\"final\":100}}");
            Assert.Equal(100, GameplayStatManager.LoadData().stageScore["Stage01"].final);
            Enter(play, 7);
            Run(play, "wait 6.5");
            var sphere = Live<EntitySphere>();
            Arm(play, 200f, 100);
            Burst(play, "BossSphereBody", () => sphere.stat.Health == 0f);
            // Its last attack ends, then it bursts for four seconds, and its death clears the stage.
            for (int i = 0; i < 200 && !Player.IsImmune; i++)
                Run(play, "wait 0.1");
            GameplayScore score = Game.gameplayStat.currentScore;
            Assert.True(score.playerScore >= 500 && score.playTime > 0);
            Assert.Equal(score.playerScore + score.playTime + score.killStreakScore - score.playerDamageScore, score.final);

            // The lines come in one by one, each number counting up from 0.
            string counting = Run(play, "wait 3.25", "show");
            int shown = int.Parse(counting.Split('\n').First(l => l.StartsWith("Text PlayTime: ")).Substring(15));
            Assert.InRange(shown, 1, score.playTime - 1);
            Assert.DoesNotContain("Text Rank:", counting);
            string result = Run(play, "wait 7", "show");
            Assert.Contains("Text PlayTime: " + score.playTime, result);
            Assert.Contains("Text PlayerScore: " + score.playerScore, result);
            Assert.Contains("Text PlayerHit: " + -score.playerDamageScore, result);
            Assert.Contains("Text KillStreak: " + score.killStreakScore, result);
            Assert.Contains("Text FinalScore: " + score.final, result);
            Assert.Contains("Text Rank: " + GameplayScore.RankToString(score.rank), result);
            Assert.Contains("Aim Next 3.", result);

            // The best score replaces the saved lower one; the continue point is the next stage.
            GameplaySaveData save = GameplayStatManager.LoadData();
            Assert.Equal(score.final, save.stageScore["Stage01"].final);
            Assert.Equal("Stage02Scene", save.continueStage);
            string next = Run(play, "look Next", "hold Mouse0 0.6", "wait 2", "show");
            Assert.Contains("Loaded scene Stage02Scene", next);
            Assert.Contains("Scenes: Stage02Scene, CoreGame", next);
        }
        finally
        {
            GameOption.ControllerMode = Mode.PhoneScreen;
        }
    }

    [Fact]
    public void PauseByTheButtonTheBackKeyOrTheAppFreezesTheGameResumeRestoresItAndExitGoesToTheMenu()
    {
        Play play = Stage(2);
        Run(play, "touch Node1", "wait 3");
        Transform soldier = Live<EntitySoldierAssault>().transform;
        Vector3 at = soldier.position;
        string paused = Run(play, "touch Pause", "wait 2", "show");
        Assert.Contains("Text Resume: Resume", paused);
        Assert.Contains("Aim Exit 3.0m", paused);
        Assert.Equal(0.0001f, Time.timeScale);
        Assert.True(Vector3.Distance(at, soldier.position) < 0.01f);
        Assert.DoesNotContain("Text Resume", Run(play, "touch Resume", "wait 1", "show"));
        Assert.Equal(1f, Time.timeScale);

        // The back key pauses and resumes; so does the app going to the background.
        Run(play, "press Escape", "wait 1");
        Assert.Equal(0.0001f, Time.timeScale);
        Run(play, "press Escape", "wait 1");
        Assert.Equal(1f, Time.timeScale);
        Engine.ApplicationPause(true);
        Assert.Contains("Text Resume: Resume", Run(play, "wait 1", "show"));
        Assert.Equal(0.0001f, Time.timeScale);
        Assert.Contains("Loaded scene MainMenu", Run(play, "touch Exit", "wait 2"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void DeathShowsTheContinueScreenContinueRespawnsOnTheNodeAndRestartsTheWaveAndExitGoesToTheMenu()
    {
        // The player falls to the drone plane's fire, holding a machine gun.
        Play play = Stage(4);
        Enter(play, 10);
        StageBaseEntity.Instance.SpawnItemMachineGun(Front);
        Run(play, "touch Item", "wait 0.5");
        Assert.Equal(Player.playerWeapon.MachineGun.weapon, Player.playerWeapon.currentWeapon);
        for (int i = 0; i < 90 && !Player.IsDead; i++)
            Run(play, "wait 1");
        string down = Run(play, "wait 3", "show");
        Assert.Contains("Text HeaderLabel: YOU ARE DOWN", down);
        Assert.Contains("Aim ContinueYes 3.0m", down);
        Assert.DoesNotContain("Text Shoot", down);
        Assert.Equal(1, Game.gameplayStat.currentStat.PlayerDeathCount);
        float start = Game.gameplayStat.currentStat.startTime;

        // A tap on Continue (the gaze would hold it) respawns the player on the node, with full
        // health and the pistol, and the boss wave starts again: a new warning, a new plane.
        Run(play, "touch ContinueYes");
        for (int i = 0; i < 30 && Player.IsDead; i++)
            Run(play, "wait 0.1");
        string back = Run(play, "show");
        StageNodePlayer node = Game.stage.stageSequences[10].listNodePlayer[0];
        Assert.Equal(node, Game.stage.activeNodePlayer);
        Assert.Equal(node.transform.position + GameplayManager.PlayerOffset, Player.transform.position);
        Assert.Equal(100f, Player.stat.Health);
        Assert.Equal(Player.playerWeapon.Pistol.weapon, Player.playerWeapon.currentWeapon);
        Assert.Contains("Text Ammo: 10/-", back);
        Assert.Contains("Text Shoot: Shoot", back);
        Assert.Null(Live<EntityBossDronePlane>());
        Assert.Contains("Text Resume: Resume", Run(play, "press Escape", "wait 1", "show"));
        Run(play, "touch Resume");
        Assert.Contains("Text Warning: WARNING", Run(play, "wait 1", "show"));
        Assert.Contains("Aim BossPlaneBody", Run(play, "wait 6", "show"));
        Assert.Equal(1, Game.gameplayStat.currentStat.PlayerDeathCount);
        Assert.Equal(start, Game.gameplayStat.currentStat.startTime);

        // The second death comes while the pistol shoots and reloads; after Continue it fires again.
        for (int i = 0; i < 90 && !Player.IsDead; i++)
            Run(play, "touch Shoot", "wait 0.1", "touch Reload", "wait 0.1");
        Run(play, "wait 3", "touch ContinueYes");
        for (int i = 0; i < 30 && Player.IsDead; i++)
            Run(play, "wait 0.1");
        Assert.Contains("Text Ammo: 9/-", Run(play, "touch Shoot", "wait 0.3", "show"));

        for (int i = 0; i < 90 && !Player.IsDead; i++)
            Run(play, "wait 1");
        Run(play, "wait 3");
        Assert.Equal(3, Game.gameplayStat.currentStat.PlayerDeathCount);
        Assert.Contains("Loaded scene MainMenu", Run(play, "touch ContinueNo", "wait 2"));
    }
}
