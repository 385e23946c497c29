using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads a level by its build index; an index outside the build throws.
/// </summary>
public class SceneTransition : MonoBehaviour
{
    public void LoadScene(int index)
    {
        SceneManager.LoadScene(index);
    }
}
