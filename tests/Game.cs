using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's game anew for a test, with the saved progress in a fresh folder.
/// </summary>
public static class Game
{
    /// <summary>
    /// Level 0, or a map of the example's legend built by its level builder as build index 0.
    /// </summary>
    public static void Start(params string[] map)
    {
        Engine.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        if (map.Length > 0)
            Engine.scenes.Add(() => Levels.Build(map, false));
        Program.Start();
    }

    public static void Play(string commands)
    {
        foreach (string command in commands.Split(',', System.StringSplitOptions.RemoveEmptyEntries))
            Program.Run(command.Trim());
    }

    public static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    public static bool Logged(string line) => Engine.log.Contains(line);

    public static WorldManager World => GameManager.instance.currentLevel.worldManager;

    /// <summary>
    /// Calls a message as the editor does, private ones included.
    /// </summary>
    public static void Call(object target, string method) =>
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, null);
}
