/*
 * Integer scene identifiers numbered 0 to 12 with no gaps, in the build index form that Unity's
 * SceneManager.LoadScene accepts.
 */
namespace UnityConstants
{
public static class Scenes
{
	public const int InitializeGoogle = 0;
	public const int Initialize = 1;


	public const int MainMenu = 2;
	public const int IntroMission = 3;
	public const int IntroStory = 4;
	public const int Credits = 5;
	public const int CoreGame = 6;

	public const int Stage01Scene = 7;
	public const int Stage02Scene = 8;
	public const int Stage03Scene = 9;
	public const int Stage04Scene = 10;
	public const int EndingScene = 11;
	public const int GameOver = 12;

}
}
