/*
 * Two tests build a scene from scratch and drive it frame by frame: a VRConsole limited to three
 * lines must show only the newest log lines, marked up by level, and a BoundAreaManager must keep
 * a region's scene loaded only while the player's unit box lies inside the region.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ConsoleAndRegionTests
{
    [Fact]
    public void ConsoleShowsTheNewestLogLinesStyled()
    {
        Text text = null;
        Play.EmptyScene(() =>
        {
            text = Build.Add<Text>("Console");
            var console = text.gameObject.AddComponent<VRConsole>();
            Build.Set(console, "consoleText", text);
            Build.Set(console, "logLength", 3);
        });
        Debug.Log("one");
        Debug.Log("two");
        Debug.LogWarning("three");
        Debug.LogError("four");
        // "one" has dropped out under the three-line limit; plain Log lines carry no markup, and
        // each line ends in a newline.
        Assert.Equal("two\n<i><color=#FFFF00>three</color></i>\n<b><color=#FF0000>four</color></b>\n", text.text);
    }

    [Fact]
    public void RegionSceneLoadsWhileThePlayerAreaIsInsideIt()
    {
        BoundArea player = null;
        Play.EmptyScene(() =>
        {
            var manager = Build.Add<BoundAreaManager>("Regions");
            BoundArea region = Build.Add<BoundArea>("Town", null, new Vector3(20f, 0f, 0f));
            region.size = new Vector3(10f, 10f, 10f);
            region.boundName = "Town";
            player = Build.Add<BoundArea>("PlayerArea");
            player.size = Vector3.one;
            manager.list = new System.Collections.Generic.List<BoundArea> { region };
            manager.player = player;
        });
        Engine.RegisterScene("Town", 20, () => Build.Object("TownSquare"));
        Play.Frames(3);
        Assert.DoesNotContain("Town", Engine.LoadedScenes());

        player.transform.position = new Vector3(21f, 1f, 0f);
        Play.Frames(3);
        Assert.Contains("Town", Engine.LoadedScenes());
        Assert.Contains(Engine.ActiveObjects(), go => go.name == "TownSquare");

        // The box now reaches x = 25.3, past the region's face at 25 (a 10-unit size centred on
        // 20), so a box only partly inside counts as outside.
        player.transform.position = new Vector3(24.8f, 0f, 0f);
        Play.Frames(3);
        Assert.DoesNotContain("Town", Engine.LoadedScenes());
        Assert.Equal(new[] { "Empty" }, Engine.LoadedScenes().ToArray());
    }
}
