/*
 * Builds a stage from the initializer's resource paths, resets stats, arms the player with the
 * pistol and starts the gameplay music. It then reacts to warning, boss, clear, defeat and respawn
 * events by switching music, player control and saved progress. InitializeStage must run first,
 * because the stage, music clips and stageID it stores are what every later event method uses.
 * Other systems are reached through singletons: the audio manager, the gameplay scene UI, the
 * phone controller, and the initializer whose nextSceneName is saved on a clear.
 */
using TalteBex;
using UnityEngine;

public class GameplayManager : CacheBehaviourInstance<GameplayManager>
{

    const float RESPAWN_TIME = 5f;
    public static Vector3 PlayerOffset = new Vector3(0f, 1.65f, 0f);

    public GameplayStatManager gameplayStat;
    public PlayerController player;
    public BulletTimeManager bulletTime;
    public BulletTrailManager bulletTrail;

    AudioClip bgmGameplay;
    AudioClip bgmBoss;

    AudioClip bgmEndgame;

    [HideInInspector] public StageManager stage;
    [HideInInspector] public StageCustomEntity stageCustomEntity;

    string stageID;

    void Awake()
    {
        Singleton<GameplayManager>.Instance = this;
    }

    public void InitializeStage(GameplayInitializer _init)
    {
        // Resources.Load returns the prefab and Instantiate makes the live copy; a wrong path
        // makes Load return null, and Instantiate then fails.
        stage = GameObject.Instantiate<StageManager>(Resources.Load<StageManager>(_init.pathStage));
        stageCustomEntity = GameObject.Instantiate<StageCustomEntity>(Resources.Load<StageCustomEntity>(_init.pathStageEntity));

        // The stage is initialized before its activeNodePlayer is read for the first move.
        stage.Initialize();
        stage.MovePlayerToNode(stage.activeNodePlayer);

        gameplayStat.ResetStat();
        gameplayStat.StartTime();

        // Initialize binds every weapon to this player and routes out-of-ammo back to the pistol,
        // so it runs before the first SetWeapon.
        player.playerWeapon.Initialize(player);
        player.playerWeapon.SetWeapon(player.playerWeapon.Pistol.weapon);
        player.playerWeapon.SetBattleState(true);

        // Fresh default stats and the defeat callback are set on each stage start, so a player
        // death ends in PlayerDefeat.
        player.stat = player.DefaultEntityStat();
        player.onDead = PlayerDefeat;
        player.controlable = true;
        player.IsImmune = false;

        bgmGameplay = _init.BGMGameplay;
        bgmBoss = _init.BGMBoss;
        bgmEndgame = _init.BGMFanfare;
        stageID = _init.stageID;

        Singleton<AudioManager>.Instance.PlayNewBGM(bgmGameplay, 0f, true);
    }

    /// <summary>
    /// Fades the current track over 1 second; BossAppear later starts the boss track.
    /// </summary>
    public void WarningAppear()
    {
        Singleton<AudioManager>.Instance.FadeOutCurrentBGM(1f);
        Singleton<GameSceneGameplay>.Instance.TriggerWarning();
    }

    public void BossAppear()
    {
        Singleton<AudioManager>.Instance.PlayNewBGM(bgmBoss, 1f, true);
    }

    public void BossDisappear()
    {
    }

    public void MiniBossAppear()
    {
        Singleton<AudioManager>.Instance.PlayNewBGM(bgmBoss, 1f, true);
    }

    public void MiniBossDisappear()
    {
        Singleton<AudioManager>.Instance.PlayNewBGM(bgmGameplay, 1f, true);
    }

    public void StageClear()
    {
        // A clear that arrives after the player has died is ignored.
        if (player.IsDead)
            return;

        // Immunity is set first, so no hit can land during the result sequence.
        player.IsImmune = true;

        stage.DeactiveAllCurrentPlayerNode();
        Singleton<AudioManager>.Instance.PlayNewBGM(bgmEndgame, 0f, false);

        player.playerWeapon.DeactiveWeapon();
        player.controlable = false;

        // EndTime must come before Calculate because the time score reads the PlayTime set there.
        gameplayStat.EndTime();
        gameplayStat.Calculate(stage.sequenceData);
        Singleton<GameSceneGameplay>.Instance.ShowResultStage(gameplayStat.currentScore);

        // Saves twice: first the scene to continue from, then QuickSaveScore reloads that record
        // and keeps the higher final score for this stage.
        var data = GameplayStatManager.LoadData();
        data.continueStage = Singleton<GameplayInitializer>.Instance.nextSceneName;
        GameplayStatManager.SaveData(data);
        GameplayStatManager.QuickSaveScore(stageID, gameplayStat.currentScore);

        Singleton<PhoneController>.Instance.SetControl(PhoneController.ControllerType.None);
    }

    public void PlayerDefeat()
    {
        // The death count later raises the death penalty in the score; PlayerRespawn undoes the
        // rest of this teardown.
        gameplayStat.AddDeathCount(1);
        Singleton<AudioManager>.Instance.FadeOutCurrentBGM(1f);
        stage.DeactiveAllCurrentPlayerNode();
        Singleton<GameSceneGameplay>.Instance.ShowContinue();
        player.playerWeapon.DeactiveWeapon();
        Singleton<PhoneController>.Instance.SetControl(PhoneController.ControllerType.None);
    }

    public void PlayerRespawn()
    {
        // Restarts the active node and restores default stats and the pistol; the health screen is
        // refreshed because stat was replaced directly.
        Singleton<AudioManager>.Instance.PlayNewBGM(bgmGameplay, 0f, true);
        stage.RestartPlayerNode(stage.activeNodePlayer);
        player.stat = player.DefaultEntityStat();
        player.UpdateHealthScreen();
        player.playerWeapon.ActiveWeapon();
        player.playerWeapon.SetWeapon(player.playerWeapon.Pistol.weapon);
        Singleton<PhoneController>.Instance.Initialize();
    }

}
