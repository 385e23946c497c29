using UnityEngine;

/// <summary>
/// An obstacle that the pine cone can smash.
/// </summary>
public class Rock : MonoBehaviour
{
    /// <summary>
    /// Removes the rock, so its cell no longer blocks.
    /// </summary>
    public void BreakRock()
    {
        Destroy(gameObject);
    }
}
