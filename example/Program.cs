using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

/// <summary>
/// The console host: it does the engine's part. It loads level 0, then reads one command a line and
/// plays it as the keyboard and mouse would, printing what happens and a status line.
/// </summary>
public static class Program
{
    const float frameTime = 1f / 60;
    static readonly Vector2 pressed = new Vector2(1, 0);

    /// <summary>
    /// Each key is held for one frame and released; the stick stands for the movement keys.
    /// </summary>
    static readonly Dictionary<string, (string control, Vector2 value)> keys = new Dictionary<string, (string, Vector2)>
    {
        ["up"] = ("<Gamepad>/leftStick", new Vector2(0, 1)),
        ["down"] = ("<Gamepad>/leftStick", new Vector2(0, -1)),
        ["left"] = ("<Gamepad>/leftStick", new Vector2(-1, 0)),
        ["right"] = ("<Gamepad>/leftStick", new Vector2(1, 0)),
        ["activate"] = ("<Keyboard>/space", pressed),
        ["swapleft"] = ("<Keyboard>/q", pressed),
        ["swapright"] = ("<Keyboard>/e", pressed),
        ["pause"] = ("<Keyboard>/escape", pressed),
        ["restart"] = ("<Keyboard>/r", pressed),
        ["click"] = ("<Mouse>/leftButton", pressed),
    };

    public static void Main()
    {
        Start();
        Console.WriteLine(Status());
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Run(line);
            Console.WriteLine(Status());
        }
    }

    /// <summary>
    /// Registers the levels and loads level 0, as the engine does when the game starts.
    /// </summary>
    public static void Start()
    {
        Levels.Register();
        SceneManager.LoadScene(0);
        Frames(1);
    }

    /// <summary>
    /// One command: up, down, left, right, activate, swapleft, swapright, click X Z, pause, restart
    /// or wait SECONDS. After a key, frames run for a second.
    /// </summary>
    public static void Run(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : float.NaN).ToArray();
        if (numbers.Any(float.IsNaN) || words.Length == 0)
            Console.WriteLine($"Unknown command: {command}");
        else if (words[0] == "wait" && numbers.Length == 1)
            Frames(numbers[0]);
        else if (keys.TryGetValue(words[0], out var key) && numbers.Length == (words[0] == "click" ? 2 : 0))
        {
            if (numbers.Length == 2)
                InputSystem.Set("<Mouse>/position", new Vector2(numbers[0], numbers[1]));
            Press(key.control, key.value);
            Frames(1);
        }
        else
            Console.WriteLine($"Unknown command: {command}");
    }

    /// <summary>
    /// Holds a control for one frame, then releases it.
    /// </summary>
    public static void Press(string control, Vector2 value)
    {
        InputSystem.Set(control, value);
        Engine.Step(frameTime);
        InputSystem.Set(control, Vector2.zero);
    }

    static void Frames(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / frameTime); i++)
            Engine.Step(frameTime);
    }

    /// <summary>
    /// The level, whether it is paused, and each character's cell and state.
    /// </summary>
    public static string Status()
    {
        var characters = UnityEngine.Object.FindObjectsOfType<AbstractCharacterVariant>().Select(c => $"{c.name} {c.movementController.currentGridLocation}"
            + (c.currentlyControlled ? " controlled" : "") + (c.activated ? " activated" : "") + (c.dead ? " dead" : ""));
        return $"level {SceneManager.GetActiveScene().buildIndex}{(GameManager.instance.currentLevel.isPaused ? " paused" : "")}: {string.Join("; ", characters)}";
    }
}
