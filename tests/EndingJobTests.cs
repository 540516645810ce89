using UnityEngine.SceneManagement;
using Xunit;

public class EndingJobTests
{
    /// <summary>
    /// The save after stage 4 (its continue point is the ending) and options in a VR mode, where
    /// a control is held with the gaze.
    /// </summary>
    const string Prefs = "{\"GameOption\":\"{\\\"ControllerMode\\\":\\\"Cardboard\\\"}\","
        + "\"GameplayScore\":\"{\\\"stageScore\\\":{},\\\"continueStage\\\":\\\"EndingScene\\\",\\\"isCheater\\\":false}\"}";

    [Fact]
    public void EndingClearsTheContinuePointThenGameOverExitsToTheMenu()
    {
        try
        {
            var play = new Play(Prefs);
            play.Run("wait 4");
            // The stage's Next loads the ending by name, as GameSceneGameplay.LoadSceneNextGame does.
            SceneManager.LoadScene("EndingScene");
            string shown = play.Run("wait 40", "show");
            Assert.Contains("Loaded scene EndingScene", shown);
            Assert.Contains("Text Credit5: Characters", shown);
            Assert.Equal(string.Empty, GameplayStatManager.LoadData().continueStage);
            shown = play.Run("wait 58", "show");
            Assert.Contains("Loaded scene GameOver", shown);
            Assert.Contains("Text Congratulations: Congratulations!", shown);
            Assert.Contains("Text Description: You have destroyed the drone plane.", shown);
            Assert.Contains("Aim Exit 3.0m", shown);
            Assert.Contains("Loaded scene MainMenu", play.Run("look Exit", "hold Mouse0 0.6", "wait 2"));
        }
        finally
        {
            GameOption.ControllerMode = GameOption.GameControllerMode.PhoneScreen;
        }
    }
}
