using Xunit;

public class MenuJobTests
{
    [Fact]
    public void BootShowsTheMainMenu()
    {
        var play = new Play();
        string shown = play.Run("wait 4", "show");
        Assert.Contains("Scenes: MainMenu", shown);
        Assert.Contains("Aim Start 3.0m", shown);
        Assert.Contains("Aim Configuration", shown);
        Assert.Contains("Aim Credits", shown);
        Assert.DoesNotContain("Text NewGame", shown);
    }
}
