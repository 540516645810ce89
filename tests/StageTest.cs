using System.Linq;
using TalteBex;
using UnityEngine;
using Xunit;

/// <summary>
/// What the stage tests share: starting a stage from the menu, standing on a later sequence, and
/// running the Player's commands, which must print no exception.
/// </summary>
public static class StageTest
{
    /// <summary>
    /// Starts the Player in _mode and plays from the menu into stage _stage: New Game for the
    /// first, the saved continue point for the others. _scores are the saved best scores by stage,
    /// as JSON.
    /// </summary>
    public static Play Stage(int _stage, GameOption.GameControllerMode _mode = GameOption.GameControllerMode.PhoneScreen, string _scores = "{}")
    {
        GameOption.ControllerMode = _mode;
        BulletTimeManager.BulletTimeCount = 0;
        UnityEngine.Random.InitState(_stage);
        string option = "\"GameOption\":\"{\\\"ControllerMode\\\":\\\"" + _mode + "\\\"}\",";
        string save = "\"GameplayScore\":\"{\\\"stageScore\\\":" + _scores.Replace("\"", "\\\"") + ",\\\"continueStage\\\":\\\"Stage0" + _stage + "Scene\\\",\\\"isCheater\\\":false}\"";
        var play = new Play("{" + option + save + "}");
        string button = _stage == 1 ? "NewGame" : "Continue";
        if (_mode == GameOption.GameControllerMode.PhoneScreen)
            Run(play, "wait 4", "touch Start", "wait 1", "touch " + button, "wait 4");
        else
            Run(play, "wait 4", "look Start", "press Mouse0", "wait 1", "look " + button, "press Mouse0", "wait 4");
        return play;
    }

    public static GameplayManager Game
    {
        get { return Singleton<GameplayManager>.Instance; }
    }

    public static PlayerController Player
    {
        get { return Game.player; }
    }

    /// <summary>
    /// Stands the player on the first node of sequence _sequence, as walking there through the
    /// earlier sequences would, so a test reaches a later wave without playing the ones before.
    /// </summary>
    public static void Enter(Play _play, int _sequence)
    {
        StageManager stage = Game.stage;
        stage.MovePlayerToNode(stage.stageSequences[_sequence].listNodePlayer[0]);
        Run(_play, "wait 0.1");
    }

    /// <summary>
    /// Where a pickup dropped by a soldier's death lands, three metres in front of the player.
    /// </summary>
    public static Vector3 Front
    {
        get { return Player.transform.position + new Vector3(0f, -1.65f, 3f); }
    }

    /// <summary>
    /// Runs the command lines and returns what they printed, which must hold no exception.
    /// </summary>
    public static string Run(Play _play, params string[] _lines)
    {
        string printed = _play.Run(_lines);
        Assert.DoesNotContain("Exception", printed);
        return printed;
    }

    public static int Count<T>(System.Func<T, bool> _where) where T : Component
    {
        return Engine.ActiveObjects().Select(go => go.GetComponent<T>()).Count(c => c != null && _where(c));
    }
}
