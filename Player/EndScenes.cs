using UnityEngine;

/// <summary>
/// The scenes after the last stage: the ending and the congratulations.
/// </summary>
public static partial class GameScenes
{
    static void EndingScene()
    {
    }

    static void GameOver()
    {
    }
}
