using System;
using System.Globalization;
using System.Threading;
using UnityEngine;

/// <summary>
/// Starts the game and feeds it typed commands, one a line, until quit or the end of the input.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        GamePlayer.Boot();
        GamePlayer.Execute("frames " + GamePlayer.BootFrames, Console.Out);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (!GamePlayer.Execute(line, Console.Out))
            {
                break;
            }
        }
    }
}
