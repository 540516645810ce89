/*
 * Holds a stage's score settings and the helpers its subclasses use to build wave sequences and
 * fill them with enemies and items. Elapsed time and kill streak are each placed between a
 * configured min and max, shaped by an AnimationCurve and turned into an integer score. Damage and
 * death penalties and the letter rank are simple formulas over the same settings. Each enemy spawn
 * helper gets an entity from StageBaseEntity and sets its spawn, death and restart callbacks to
 * add or remove it in StageSequenceEvent's entity list. It then puts the entity on an AI path and
 * spawns it.
 */
using System;
using TalteBex;
using UnityEngine;

public abstract class SequenceData : ScriptableObject
{
    /// <summary>
    /// Set only by Initialize and null until that runs.
    /// </summary>
    protected StageManager              stageManager;
    /// <summary>
    /// Tuning values edited in the Inspector and read by every score method below.
    /// </summary>
    [SerializeField] StageScore         score;

    public int GetTimeScore(float _time)
    {
        // Places the time between minTime and maxTime without clamping. For example, minTime 60,
        // maxTime 180 and 120 seconds give t = 0.5. If the curve maps that to a weight of 0.5,
        // then minTimeScore 1000 and maxTimeScore 200 give 1000 + round(0.5 × −800) = 600.
        float t = (_time - score.minTime) / (score.maxTime - score.minTime);
        return LerpInt(score.minTimeScore, score.maxTimeScore, score.timeScoreCurve.Evaluate(t));
    }

    public int GetKillStreakScore(int _count)
    {
        // Any count below one scores zero and never reaches the curve.
        if (_count < 1)
            return 0;
        // The int count is combined with float bounds, so this is float division and t can be
        // fractional. For example, bounds 1 and 11 with a count of 6 give 0.5.
        float t = (_count - score.minKillStreak) / (score.maxKillStreak - score.minKillStreak);
        return LerpInt(score.minKillStreakScore, score.maxKillStreakScore, score.KillStreakScoreCurve.Evaluate(t));
    }

    public int GetPenaltyScore(int _score)
    {
        // Scales the given amount by damageScoreMultiplier and rounds to the nearest integer, so
        // 150 with 0.5 gives 75.
        return Mathf.RoundToInt(score.damageScoreMultiplier * _score);
    }

    public int GetDeathPenaltyScore(int _deathCount)
    {
        // Grows linearly: three deaths with a penalty of 200 give 600. The result is not clamped
        // here.
        return _deathCount * score.deathScorePenalty;
    }

    public GameplayScoreRank GetRank(int _finalScore)
    {
        // Thresholds are checked from highest to lowest with strict greater-than, so a score
        // exactly equal to scoreRankS falls to A or lower. Any score at or below scoreRankC ends
        // as D through either of the last two returns, so scoreRankD does not change the result.
        if (_finalScore > score.scoreRankS)
            return GameplayScoreRank.S;
        if (_finalScore > score.scoreRankA)
            return GameplayScoreRank.A;
        if (_finalScore > score.scoreRankB)
            return GameplayScoreRank.B;
        if (_finalScore > score.scoreRankC)
            return GameplayScoreRank.C;
        if (_finalScore > score.scoreRankD)
            return GameplayScoreRank.D;
        return GameplayScoreRank.D;
    }

    int LerpInt(int a, int b, float t)
    {
        // Moves from a toward b by t and rounds only the offset, so a t outside 0..1 goes past the
        // ends. Mathf.RoundToInt rounds halves to the even integer, so an offset of 2.5 becomes 2.
        return a + Mathf.RoundToInt(t * (b - a));
    }

    /// <summary>
    /// Stores the manager for subclasses. An override that skips the base call leaves stageManager
    /// null.
    /// </summary>
    public virtual void Initialize(StageManager _stageManager)
    {
        this.stageManager = _stageManager;
    }

    /// <summary>
    /// Gets an assault soldier from StageBaseEntity and sets its callbacks before Set, InitializeAI
    /// and Spawn, so the handlers exist when Spawn runs. Each lambda captures this entity. onSpawn
    /// shows the entity and adds it to StageSequenceEvent's list, which keeps the current sequence
    /// open. onDead removes and hides it, updates its score and adds one to the kill streak.
    /// onSequenceRestart removes and hides it with no score or streak.
    /// </summary>
    protected EntitySoldierAssault SpawnSodierAssult(StageNodeAI _path, bool _hasScore = true, float _idleSlow = 1f, float _idleFast = 0.5f, bool _throwBomb = false)
    {
        EntitySoldierAssault entity = StageBaseEntity.Instance.GetEnemySodierAssult();
        entity.onSpawn = () =>
        {
            entity.gameObject.SetActive(true);
            GameplayManager.Instance.stage.stageEvent.ActiveEntitySequence(entity);
        };
        entity.onDead = () =>
        {
            GameplayManager.Instance.stage.stageEvent.DeactiveEntitySequence(entity);
            entity.gameObject.SetActive(false);
            entity.OnScoreUpdate();
            GameplayManager.Instance.gameplayStat.AddKillStreak(1);
        };
        entity.onSequenceRestart = () =>
        {
            GameplayManager.Instance.stage.stageEvent.DeactiveEntitySequence(entity);
            entity.gameObject.SetActive(false);
        };
        entity.Set(_path, GameplayManager.Instance.player);
        entity.SetAIValue(_hasScore, _idleSlow, _idleFast, _throwBomb);
        entity.InitializeAI();
        entity.Spawn();
        return entity;
    }

    /// <summary>
    /// Wired the same way as the assault helper, with longer default idle times and no bomb flag
    /// passed to SetAIValue.
    /// </summary>
    protected EntitySoldierSniper SpawnSodierSniper(StageNodeAI _path, bool _hasScore = true, float _idleSlow = 3f, float _idleFast = 1f)
    {
        EntitySoldierSniper entity = StageBaseEntity.Instance.GetEnemySodierSniper();
        entity.onSpawn = () =>
        {
            entity.gameObject.SetActive(true);
            GameplayManager.Instance.stage.stageEvent.ActiveEntitySequence(entity);
        };
        entity.onDead = () =>
        {
            GameplayManager.Instance.stage.stageEvent.DeactiveEntitySequence(entity);
            entity.gameObject.SetActive(false);
            entity.OnScoreUpdate();
            GameplayManager.Instance.gameplayStat.AddKillStreak(1);
        };
        entity.onSequenceRestart = () =>
        {
            GameplayManager.Instance.stage.stageEvent.DeactiveEntitySequence(entity);
            entity.gameObject.SetActive(false);
        };
        entity.Set(_path, GameplayManager.Instance.player);
        entity.SetAIValue(_hasScore, _idleSlow, _idleFast);
        entity.InitializeAI();
        entity.Spawn();
        return entity;
    }

    /// <summary>
    /// Wired the same way again. SetAIValue gets only the score flag and the two idle times.
    /// </summary>
    protected EntitySoldierRPG SpawnSodierRPG(StageNodeAI _path, bool _hasScore = true, float _idleSlow = 6f, float _idleFast = 1f)
    {
        EntitySoldierRPG entity = StageBaseEntity.Instance.GetEnemySodierRPG();
        entity.onSpawn = () =>
        {
            entity.gameObject.SetActive(true);
            GameplayManager.Instance.stage.stageEvent.ActiveEntitySequence(entity);
        };
        entity.onDead = () =>
        {
            GameplayManager.Instance.stage.stageEvent.DeactiveEntitySequence(entity);
            entity.gameObject.SetActive(false);
            entity.OnScoreUpdate();
            GameplayManager.Instance.gameplayStat.AddKillStreak(1);
        };
        entity.onSequenceRestart = () =>
        {
            GameplayManager.Instance.stage.stageEvent.DeactiveEntitySequence(entity);
            entity.gameObject.SetActive(false);
        };
        entity.Set(_path, GameplayManager.Instance.player);
        entity.SetAIValue(_hasScore, _idleSlow, _idleFast);
        entity.InitializeAI();
        entity.Spawn();
        return entity;
    }

    /// <summary>
    /// Passes a single idle time to SetAIValue. The GameObject is activated here, before the
    /// callbacks are set, and again inside onSpawn.
    /// </summary>
    protected EntitySoldierSphere SpawnSodierSphere(StageNodeAI _path, bool _hasScore = true, float _idleFast = 1f)
    {
        EntitySoldierSphere entity = StageBaseEntity.Instance.GetEnemySodierSphere();
        entity.gameObject.SetActive(true);
        entity.onSpawn = () =>
        {
            entity.gameObject.SetActive(true);
            GameplayManager.Instance.stage.stageEvent.ActiveEntitySequence(entity);
        };
        entity.onDead = () =>
        {
            GameplayManager.Instance.stage.stageEvent.DeactiveEntitySequence(entity);
            entity.gameObject.SetActive(false);
            entity.OnScoreUpdate();
            GameplayManager.Instance.gameplayStat.AddKillStreak(1);
        };
        entity.onSequenceRestart = () =>
        {
            GameplayManager.Instance.stage.stageEvent.DeactiveEntitySequence(entity);
            entity.gameObject.SetActive(false);
        };
        entity.Set(_path, GameplayManager.Instance.player);
        entity.SetAIValue(_hasScore, _idleFast);
        entity.InitializeAI();
        entity.Spawn();
        return entity;
    }

    /// <summary>
    /// Like the sphere helper, this activates the robot's GameObject before Spawn fires onSpawn.
    /// </summary>
    protected EntitySoldierRobot SpawnSodierRobot(StageNodeAI _path, bool _hasScore = true, float _idleSlow = 4f, float _idleFast = 2f)
    {
        EntitySoldierRobot entity = StageBaseEntity.Instance.GetEnemySodierRobot();
        entity.gameObject.SetActive(true);
        entity.onSpawn = () =>
        {
            entity.gameObject.SetActive(true);
            GameplayManager.Instance.stage.stageEvent.ActiveEntitySequence(entity);
        };
        entity.onDead = () =>
        {
            GameplayManager.Instance.stage.stageEvent.DeactiveEntitySequence(entity);
            entity.gameObject.SetActive(false);
            entity.OnScoreUpdate();
            GameplayManager.Instance.gameplayStat.AddKillStreak(1);
        };
        entity.onSequenceRestart = () =>
        {
            GameplayManager.Instance.stage.stageEvent.DeactiveEntitySequence(entity);
            entity.gameObject.SetActive(false);
        };
        entity.Set(_path, GameplayManager.Instance.player);
        entity.SetAIValue(_hasScore, _idleSlow, _idleFast);
        entity.InitializeAI();
        entity.Spawn();
        return entity;
    }

    /// <summary>
    /// Item helpers pass straight through to StageBaseEntity. An overload without a WeaponStat
    /// leaves the stat choice to StageBaseEntity.
    /// </summary>
    protected EntityItem SpawnItemAssultRifle(Vector3 _position)
    {
        return StageBaseEntity.Instance.SpawnItemAssultRifle(_position);
    }
    protected EntityItem SpawnItemAssultRifle(Vector3 _position, WeaponStat _stat)
    {
        return StageBaseEntity.Instance.SpawnItemAssultRifle(_position, _stat);
    }

    protected EntityItem SpawnItemRPG(Vector3 _position)
    {
        return StageBaseEntity.Instance.SpawnItemRPG(_position);
    }
    protected EntityItem SpawnItemRPG(Vector3 _position, WeaponStat _stat)
    {
        return StageBaseEntity.Instance.SpawnItemRPG(_position, _stat);
    }

    protected EntityItem SpawnItemBlastGun(Vector3 _position)
    {
        return StageBaseEntity.Instance.SpawnItemBlastGun(_position);
    }
    protected EntityItem SpawnItemBlastGun(Vector3 _position, WeaponStat _stat)
    {
        return StageBaseEntity.Instance.SpawnItemBlastGun(_position, _stat);
    }

    protected EntityItem SpawnItemMachineGun(Vector3 _position)
    {
        return StageBaseEntity.Instance.SpawnItemMachineGun(_position);
    }
    protected EntityItem SpawnItemMachineGun(Vector3 _position, WeaponStat _stat)
    {
        return StageBaseEntity.Instance.SpawnItemMachineGun(_position, _stat);
    }

    /// <summary>
    /// Gives a node one empty, sorted Sequence, so GetStartSequence on that node finds an element
    /// at index 0.
    /// </summary>
    protected void InitializeNodeBlank(StageSequence _node)
    {
        _node.sequences = new Sequence[1];
        _node.sequences[0] = new Sequence();
        _node.sequences[0].Sort();
    }

    /// <summary>
    /// Initialize sequence function.
    /// </summary>
    /// <param name="_waveLength">How many sequence you want?</param>
    protected Sequence[] SetupSequence(int _waveLength)
    {
        // A negative length throws when the array is created, and zero returns an empty array.
        Sequence[] seq = new Sequence[_waveLength];
        for (int j = 0; j < _waveLength; j++)
        {
            seq[j] = new Sequence();
        }
        // Links each element to the next, so three waves form seq[0] → seq[1] → seq[2]. The last
        // element's NextSequence is not assigned here.
        for (int j = 0; j < _waveLength - 1; j++)
        {
            seq[j].NextSequence = seq[j + 1];
        }
        return seq;
    }

    /// <summary>
    /// Sorts each Sequence in array order. An empty array does nothing, and a null element throws.
    /// </summary>
    protected void SortSequence(Sequence[] _seq)
    {
        for (int i = 0; i < _seq.Length; i++)
            _seq[i].Sort();
    }

    /// <summary>
    /// Inspector settings grouped by header. Each min/max pair sets the range that its score method
    /// maps into a curve input before the curve is evaluated.
    /// </summary>
    [Serializable]
    public struct StageScore
    {
        [Header("Time")]
        public AnimationCurve timeScoreCurve;
        public float minTime;
        public float maxTime;
        public int minTimeScore;
        public int maxTimeScore;

        [Header("Kill Streak")]
        public AnimationCurve KillStreakScoreCurve;
        public float minKillStreak;
        public float maxKillStreak;
        public int minKillStreakScore;
        public int maxKillStreakScore;

        [Header("Score Penalty")]
        public int deathScorePenalty;
        public float damageScoreMultiplier;

        [Header("Rank")]
        public int scoreRankS;
        public int scoreRankA;
        public int scoreRankB;
        public int scoreRankC;
        public int scoreRankD;
    }
}
