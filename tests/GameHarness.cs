using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using UnityEngine;
using echo.common.structures;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game through the player's build list and input, on a fresh engine world.
/// </summary>
static class Game
{
    /// <summary>
    /// Everything the game and the engine printed since the start.
    /// </summary>
    public static StringWriter Log;

    /// <summary>
    /// A new player: an empty data folder, booted to the lobby.
    /// </summary>
    public static void Start()
    {
        string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dataPath);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
        Log = new StringWriter();
        Console.SetOut(TextWriter.Synchronized(Log));
        Restart();
    }

    /// <summary>
    /// The same player starts the game again: the world and the game's statics are new, the
    /// saves and settings stay.
    /// </summary>
    public static void Restart()
    {
        Engine.Reset();
        ResetStatics();
        GamePlayer.Boot();
        Run("frames " + GamePlayer.BootFrames);
    }

    /// <summary>
    /// Runs player commands; returns what they printed. An exception the game printed meanwhile
    /// (the engine reports those and goes on, as Unity does) fails the test.
    /// </summary>
    public static string Run(params string[] lines)
    {
        int logged = Log.GetStringBuilder().Length;
        StringWriter output = new StringWriter();
        foreach (string line in lines)
        {
            GamePlayer.Execute(line, output);
        }
        string printed = Log.ToString().Substring(logged) + output;
        if (printed.Contains("Exception"))
        {
            throw new Exception("the game failed:\n" + printed);
        }
        return output.ToString();
    }

    /// <summary>
    /// The static fields of the game and of the ads plug-in as they were before the first start:
    /// collections are emptied, other values put back, singletons dropped.
    /// </summary>
    static Dictionary<FieldInfo, object> s_initialStatics;

    static void ResetStatics()
    {
        if (s_initialStatics == null)
        {
            s_initialStatics = new Dictionary<FieldInfo, object>();
            foreach (Type type in typeof(GameBase).Assembly.GetTypes().Concat(typeof(GoogleMobileAds.Api.RewardBasedVideoAd).Assembly.GetTypes()))
            {
                if (!type.IsGenericTypeDefinition)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!field.IsLiteral && !field.IsInitOnly)
                        {
                            s_initialStatics.Add(field, field.GetValue(null));
                        }
                    }
                }
            }
        }
        foreach (KeyValuePair<FieldInfo, object> pair in s_initialStatics)
        {
            pair.Value?.GetType().GetMethod("Clear", Type.EmptyTypes)?.Invoke(pair.Value, null);
            pair.Key.SetValue(null, pair.Value);
        }
        foreach (Type type in typeof(GameBase).Assembly.GetTypes())
        {
            for (Type b = type.BaseType; b != null; b = b.BaseType)
            {
                if (b.IsGenericType && !b.ContainsGenericParameters && b.GetGenericTypeDefinition() == typeof(Singleton<>))
                {
                    b.GetField("s_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
                }
            }
        }
    }
}
