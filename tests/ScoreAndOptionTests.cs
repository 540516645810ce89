/*
 * Checks GameplayScore.Calculate against a SequenceStage1 whose score settings are written in by
 * Build.Set, then checks that GameplayStatManager.QuickSaveScore keeps the best score of each
 * stage, and that GameOptionManager.LoadProfile rejects a bad profile. Score passes its _kills
 * argument in as PlayerScore.
 */
using UnityEngine;
using Xunit;

public class ScoreAndOptionTests
{
    static SequenceData Stage()
    {
        var stage = ScriptableObject.CreateInstance<SequenceStage1>();
        // Time scores 1000 at 60 s down to 0 at 180 s, and a kill streak of 1 to 11 scores 0 to
        // 500.
        Build.Set(stage, "score", new SequenceData.StageScore
        {
            timeScoreCurve = AnimationCurve.Linear(0f, 1f, 1f, 0f),
            minTime = 60f,
            maxTime = 180f,
            minTimeScore = 0,
            maxTimeScore = 1000,
            KillStreakScoreCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f),
            minKillStreak = 1f,
            maxKillStreak = 11f,
            minKillStreakScore = 0,
            maxKillStreakScore = 500,
            deathScorePenalty = 300,
            damageScoreMultiplier = 0.5f,
            scoreRankS = 2000,
            scoreRankA = 1500,
            scoreRankB = 1000,
            scoreRankC = 500,
            scoreRankD = 0,
        });
        return stage;
    }

    static GameplayScore Score(float _time, int _kills, int _streak, int _deaths, int _damage)
    {
        var score = new GameplayScore();
        score.Calculate(Stage(), new GameplayStat { PlayTime = _time, PlayerScore = _kills, PlayerMaxKillStreak = _streak, PlayerDeathCount = _deaths, PlayerDamage = _damage });
        return score;
    }

    [Fact]
    public void ScoreAddsTimeKillsAndStreakLessPenaltiesAndRanksIt()
    {
        // 120 s gives half the time score: 500; streak 6 gives 250; damage 25 costs 12.
        GameplayScore score = Score(120f, 1000, 6, 1, 25);
        Assert.Equal(500, score.playTime);
        // Kills of 1000 less one death at 300 leave 700.
        Assert.Equal(700, score.playerScore);
        Assert.Equal(250, score.killStreakScore);
        Assert.Equal(12, score.playerDamageScore);
        // 500 + 700 + 250 - 12 = 1438, which sits between 1000 and 1500, hence B.
        Assert.Equal(1438, score.final);
        Assert.Equal(GameplayScoreRank.B, score.rank);

        // Deaths take the kill score down to zero and no further; a score on a threshold falls
        // to the rank below.
        GameplayScore poor = Score(180f, 100, 0, 5, 0);
        // 100 - 5 × 300 = -1400, which is held at 0.
        Assert.Equal(0, poor.playerScore);
        Assert.Equal(0, poor.final);
        Assert.Equal(GameplayScoreRank.D, poor.rank);
        // 60 s gives 1000, a streak of 1 gives 0, and 1000 kills make a final of exactly 2000, the
        // S threshold; 1001 kills pass it.
        Assert.Equal(GameplayScoreRank.A, Score(60f, 1000, 1, 0, 0).rank);
        Assert.Equal(GameplayScoreRank.S, Score(60f, 1001, 1, 0, 0).rank);
    }

    [Fact]
    public void QuickSaveScoreKeepsTheBestScoreOfEachStage()
    {
        // A fresh prefs path keeps earlier tests' saves out of the stored scores.
        Play.EmptyScene();
        GameplayStatManager.QuickSaveScore("Stage01", new GameplayScore { final = 800, rank = GameplayScoreRank.B });
        // The lower 500 leaves 800 in place, and a Stage02 entry does not touch Stage01.
        GameplayStatManager.QuickSaveScore("Stage01", new GameplayScore { final = 500, rank = GameplayScoreRank.C });
        GameplayStatManager.QuickSaveScore("Stage02", new GameplayScore { final = 100, rank = GameplayScoreRank.D });
        Assert.Equal(800, GameplayStatManager.LoadData().stageScore["Stage01"].final);
        Assert.Equal(GameplayScoreRank.B, GameplayStatManager.LoadData().stageScore["Stage01"].rank);

        GameplayStatManager.QuickSaveScore("Stage01", new GameplayScore { final = 900, rank = GameplayScoreRank.A });
        GameplaySaveData data = GameplayStatManager.LoadData();
        Assert.Equal(900, data.stageScore["Stage01"].final);
        Assert.Equal(100, data.stageScore["Stage02"].final);
    }

    [Fact]
    public void BadStoredProfileFallsBackToDefaults()
    {
        Play.EmptyScene();
        // A single key name that fails to parse makes the whole profile fall back, so the
        // Cardboard mode and BGM off are dropped as well.
        PlayerPrefs.SetString("GameOption", "{\"ControllerMode\":\"Cardboard\",\"KeyShoot\":\"NoSuchKey\",\"BGM\":false}");
        var options = new GameObject("GameOptionManager").AddComponent<GameOptionManager>();
        options.LoadProfile();
        Assert.Equal(GameOption.GameControllerMode.PhoneScreen, GameOption.ControllerMode);
        Assert.Equal(KeyCode.JoystickButton1, GameOption.KeyShoot);
        Assert.True(GameOption.BGM);

        PlayerPrefs.SetString("GameOption", "{\"ControllerMode\":\"Joystick\",\"KeyShoot\":\"Space\",\"BGM\":false}");
        options.LoadProfile();
        Assert.Equal(GameOption.GameControllerMode.Joystick, GameOption.ControllerMode);
        Assert.Equal(KeyCode.Space, GameOption.KeyShoot);
        Assert.False(GameOption.BGM);
        // SFX is missing from this profile and keeps its default.
        Assert.True(GameOption.SFX);
    }
}
