/*
 * Keeps one persistent game manager across scene loads, tracks the current build index, restarts
 * on the restart key and loads scenes through sceneTransition. Loading a scene marked solved
 * raises the saved highest solved level. That value only ever grows and is re-read from
 * SaveDataManager on every access.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(InputController))]
public class GameManager : MonoBehaviour
{
    private int currentScene { get; set; }
    public static GameManager instance { get; private set; }
    public InputController inputController { get; private set; }
    [NonSerialized]
    public LevelManager currentLevel = null;
    public MusicController music;
    [SerializeField] private SceneTransition sceneTransition;

    private int _lastSolvedLevel;
    private const string savename = "lastSolvedLevel";

    private void Awake()
    {
        // A copy arriving with a newly loaded scene destroys itself, so the first instance stays
        // the only one reachable through instance.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        inputController = gameObject.GetComponentRequired<InputController>();
        music = GetComponent<MusicController>();
        currentScene = SceneManager.GetActiveScene().buildIndex;

        DontDestroyOnLoad(gameObject);
    }

    private void Update()
    {
        if (inputController.GetRestartDown())
        {
            RestartScene();
        }
    }

    public void NextLevel(bool solved)
    {
        // Loads the scene one build index past currentScene, e.g. 3 to 4.
        LoadScene(currentScene + 1, solved);
    }

    public void LoadScene(int index, bool solved)
    {
        try
        {
            sceneTransition.LoadScene(index);
            // Updated only after the transition call returns without throwing; on failure
            // currentScene and the save keep their old values.
            currentScene = index;

            if (solved)
            {
                lastSolvedLevel = currentScene;
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning($"Error loading scene {index}. {e.Message}");
        }
    }

    public void RestartScene()
    {
        // Uses the active scene's index rather than currentScene and does not touch the save.
        sceneTransition.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void GameOver()
    {
        Debug.LogWarning("NOT IMPLEMENTED GAME OVER");
        RestartScene();
    }

    public int lastSolvedLevel
    {
        get
        {
            _lastSolvedLevel = SaveDataManager.Load<int>(savename, SceneManager.GetActiveScene().buildIndex, null, null, true);
            return _lastSolvedLevel;
        }
        set
        {
            // The getter reloads the stored value first, so a value saves only when it beats what
            // is already stored; e.g. stored 5, setting 4 does nothing.
            if (lastSolvedLevel < value)
            {
                Debug.Log("New 'last solved level' saved: " + value.ToString());
                _lastSolvedLevel = value;
                SaveDataManager.Save<int>(_lastSolvedLevel, savename, null, null);
            }
        }
    }
}
