using System;
using UnityEngine;

/// <summary>
/// The level's own state: it registers itself with the game manager and toggles the pause.
/// </summary>
public class LevelManager : MonoBehaviour
{
    [NonSerialized]
    public bool isPaused;
    public WorldManager worldManager;

    /// <summary>
    /// Registers in Awake, so every Start of the level already finds it.
    /// </summary>
    private void Awake()
    {
        GameManager.instance.currentLevel = this;
    }

    private void Update()
    {
        if (GameManager.instance.inputController.GetPauseDown())
            isPaused = !isPaused;
    }
}
