using UnityEngine;

/// <summary>
/// The gameplay: the CoreGame scene every stage loads, the four stage scenes, and the prefabs
/// they load from Resources.
/// </summary>
public static partial class GameScenes
{
    static void CoreGame()
    {
    }

    static void Stage01Scene()
    {
    }

    static void Stage02Scene()
    {
    }

    static void Stage03Scene()
    {
    }

    static void Stage04Scene()
    {
    }
}
