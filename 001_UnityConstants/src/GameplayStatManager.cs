/*
 * Collects statistics for one run, turns them into a scored result using the stage's sequence
 * rules, and stores progress as JSON in PlayerPrefs under a single key. GameplayManager drives it
 * in order: ResetStat and StartTime at the start, the Add and kill-streak methods during play,
 * then EndTime and Calculate at the end. The static load, save and quick-save methods read and
 * write a GameplaySaveData. That record holds the best score per stage ID and the stage to
 * continue from. Loading falls back to an empty record when the stored string cannot be parsed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using LitJson;

public class GameplayStatManager : MonoBehaviour
{

    /// <summary>
    /// All save data is one PlayerPrefs string, so every save rewrites the whole record.
    /// </summary>
    private const string PLAYER_PREF_KEY = "GameplayScore";

    public static GameplaySaveData PlayerSaveData;

    public GameplayScore currentScore;
    public GameplayStat currentStat;

    public void ResetStat()
    {
        // default zeroes every counter and both times.
        currentStat = default(GameplayStat);
    }

    public void StartTime()
    {
        // realtimeSinceStartup is not scaled by Time.timeScale, so play time counts real seconds
        // even while game time is slowed.
        currentStat.startTime = Time.realtimeSinceStartup;
        currentStat.endTime = 0f;
    }

    public void EndTime()
    {
        currentStat.endTime = Time.realtimeSinceStartup;
        // Example: a start of 12.5 and an end of 192.5 give a PlayTime of 180 seconds.
        currentStat.PlayTime = currentStat.endTime - currentStat.startTime;
    }

    public void AddPlayerHit(int count = 1)
    {
        currentStat.PlayerHitCount += count;
    }

    public void AddPlayerDamage(int _damage)
    {
        currentStat.PlayerDamage += _damage;
    }

    public void AddScore(int score)
    {
        currentStat.PlayerScore += score;
    }

    public void AddDeathCount(int _count = 1)
    {
        currentStat.PlayerDeathCount += _count;
    }

    /// <summary>
    /// The maximum only grows. Example: a streak of 4, then a hit resets it to 0, then 2 more kills
    /// leave the maximum at 4.
    /// </summary>
    public void AddKillStreak(int count = 1)
    {
        currentStat.PlayerKillStreak += count;
        if (currentStat.PlayerMaxKillStreak < currentStat.PlayerKillStreak)
        {
            currentStat.PlayerMaxKillStreak = currentStat.PlayerKillStreak;
        }
    }

    public void ResetKillSteak()
    {
        currentStat.PlayerKillStreak = 0;
    }

    public GameplayScore Calculate(SequenceData _seq)
    {
        // Cleared first, so no field from an earlier calculation survives.
        currentScore = default(GameplayScore);
        currentScore.Calculate(_seq, currentStat);
        return currentScore;
    }

    public static GameplaySaveData LoadData()
    {
        try
        {
            // With no stored key, the default is the JSON of an empty record, so the first load
            // returns an empty dictionary and an empty continueStage. A parse error also returns
            // an empty record.
            return JsonMapper.ToObject<GameplaySaveData>(PlayerPrefs.GetString(PLAYER_PREF_KEY, JsonMapper.ToJson(new GameplaySaveData())));
        }
        catch
        {
            return new GameplaySaveData();
        }
    }

    public static void SaveData(GameplaySaveData _data)
    {
        try
        {
            // If serialization throws, an empty record is written in its place, discarding all
            // stored scores.
            PlayerPrefs.SetString(PLAYER_PREF_KEY, JsonMapper.ToJson(_data));
        }
        catch
        {
            PlayerPrefs.SetString(PLAYER_PREF_KEY, JsonMapper.ToJson(new GameplaySaveData()));
        }
    }

    /// <summary>
    /// Keeps the best score per stage. An entry is replaced only when the new final is strictly
    /// higher: a stored 900 is replaced by 1200 but not by another 900. The record is written back
    /// either way and returned.
    /// </summary>
    public static GameplaySaveData QuickSaveScore(string _stageID, GameplayScore _stat)
    {
        var data = LoadData();
        if (data.stageScore.ContainsKey(_stageID))
        {
            if (data.stageScore[_stageID].final < _stat.final)
            {
                data.stageScore[_stageID] = _stat;
            }
        }
        else
        {
            data.stageScore.Add(_stageID, _stat);
        }
        SaveData(data);
        return data;
    }

}

/// <summary>
/// Raw counters for one run; ToString renders them as JSON object text.
/// </summary>
public struct GameplayStat
{

    public float PlayTime;
    public float startTime;
    public float endTime;

    public int PlayerScore;
    public int PlayerHitCount;
    public int PlayerDamage;
    public int PlayerKillStreak;
    public int PlayerMaxKillStreak;
    public int PlayerDeathCount;

    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("{\"PlayTime\":");
        sb.Append(this.PlayTime);
        sb.Append(",\"startTime\":");
        sb.Append(this.startTime);
        sb.Append(",\"endTime\":");
        sb.Append(this.endTime);
        sb.Append(",\"PlayerScore\":");
        sb.Append(this.PlayerScore);
        sb.Append(",\"PlayerHitCount\":");
        sb.Append(this.PlayerHitCount);
        sb.Append(",\"PlayerDamage\":");
        sb.Append(this.PlayerDamage);
        sb.Append(",\"PlayerKillStreak\":");
        sb.Append(this.PlayerKillStreak);
        sb.Append(",\"PlayerMaxKillStreak\":");
        sb.Append(this.PlayerMaxKillStreak);
        sb.Append(",\"PlayerDeathCount\":");
        sb.Append(this.PlayerDeathCount);
        sb.Append("}");
        return sb.ToString();
    }

}

public struct GameplayScore
{

    public int playTime;
    public int playerHitCount;
    public int playerDamage;
    public int playerDamageScore;
    public int playerScore;

    public int killStreakCombo;
    public int killStreakScore;

    public int playerDeathCount;

    public int final;
    public GameplayScoreRank rank;

    /// <summary>
    /// The stage's SequenceData converts raw values into points. The death penalty is subtracted
    /// from the earned score, floored at zero. Final is score plus time points plus streak points
    /// minus the damage penalty, also floored at zero, and the rank comes from final. Example:
    /// score 1000 with a death penalty of 300 gives 700; adding 200 time points and 150 streak
    /// points and subtracting a 100 damage penalty gives 950.
    /// </summary>
    public void Calculate(SequenceData _seq, GameplayStat _stat)
    {
        this.playTime = _seq.GetTimeScore(_stat.PlayTime);
        this.playerDeathCount = _stat.PlayerDeathCount;
        this.playerHitCount = _stat.PlayerHitCount;
        this.playerDamage = _stat.PlayerDamage;
        this.playerDamageScore = _seq.GetPenaltyScore(_stat.PlayerDamage);

        this.playerScore = ClampZero(_stat.PlayerScore - _seq.GetDeathPenaltyScore(this.playerDeathCount));

        this.killStreakCombo = _stat.PlayerMaxKillStreak;
        this.killStreakScore = _seq.GetKillStreakScore(this.killStreakCombo);

        this.final = ClampZero(this.playerScore + this.playTime + this.killStreakScore - this.playerDamageScore);
        this.rank = _seq.GetRank(this.final);
    }

    /// <summary>
    /// Any value outside S to D maps to "-".
    /// </summary>
    public static string RankToString(GameplayScoreRank _rank)
    {
        switch (_rank)
        {
        case GameplayScoreRank.S:
            return "S";
        case GameplayScoreRank.A:
            return "A";
        case GameplayScoreRank.B:
            return "B";
        case GameplayScoreRank.C:
            return "C";
        case GameplayScoreRank.D:
            return "D";
        default:
            return "-";
        }
    }

    private int ClampZero(int _value)
    {
        if (_value < 0)
            return 0;

        return _value;
    }

    /// <summary>
    /// Omits playerDamageScore, killStreakScore and playerDeathCount; rank is written as the enum
    /// name without quotes.
    /// </summary>
    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("{\"playTime\":");
        sb.Append(this.playTime);
        sb.Append(",\"playerHitCount\":");
        sb.Append(this.playerHitCount);
        sb.Append(",\"playerDamage\":");
        sb.Append(this.playerDamage);
        sb.Append(",\"playerScore\":");
        sb.Append(this.playerScore);
        sb.Append(",\"killStreak\":");
        sb.Append(this.killStreakCombo);
        sb.Append(",\"final\":");
        sb.Append(this.final);
        sb.Append(",\"rank\":");
        sb.Append(this.rank.ToString());
        sb.Append("}");
        return sb.ToString();
    }

}

public class GameplaySaveData
{

    public Dictionary<string, GameplayScore> stageScore;
    public string continueStage;
    public bool isCheater;

    /// <summary>
    /// Every field is filled, so a fresh record serializes as a complete empty save, which LoadData
    /// uses as its default.
    /// </summary>
    public GameplaySaveData()
    {
        stageScore = new Dictionary<string, GameplayScore>();
        continueStage = string.Empty;
        isCheater = false;
    }

}
