using System;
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
    /// A new player: an empty data folder, booted to the lobby.
    /// </summary>
    public static void Start()
    {
        string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dataPath);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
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
    /// Runs player commands; returns what they printed.
    /// </summary>
    public static string Run(params string[] lines)
    {
        StringWriter output = new StringWriter();
        foreach (string line in lines)
        {
            GamePlayer.Execute(line, output);
        }
        return output.ToString();
    }

    static void ResetStatics()
    {
        foreach (Type type in typeof(GameBase).Assembly.GetTypes())
        {
            if (type.IsGenericTypeDefinition)
            {
                continue;
            }
            bool mutable = false;
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!field.IsLiteral && !field.IsInitOnly)
                {
                    field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                    mutable = true;
                }
            }
            if (mutable)
            {
                type.TypeInitializer?.Invoke(null, null);
            }
            for (Type b = type.BaseType; b != null; b = b.BaseType)
            {
                if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(Singleton<>))
                {
                    b.GetField("s_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
                }
            }
        }
    }
}
