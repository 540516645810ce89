using UnityEngine;

/// <summary>
/// The menu scenes beside the main menu: mission select, story and credits.
/// </summary>
public static partial class GameScenes
{
    static void IntroMission()
    {
    }

    static void IntroStory()
    {
    }

    static void Credits()
    {
    }
}
