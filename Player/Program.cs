using System;
using System.IO;

/// <summary>
/// The start of the game: does the Unity player's part. It registers the scenes, loads the first
/// one as the device does, then reads one command a line from standard input and runs frames.
/// </summary>
public static class Program
{
    public static void Main()
    {
        var player = new GamePlayer(Console.Out);
        player.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!player.Run(line))
                break;
        }
    }
}
