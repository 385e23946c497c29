using UnityEngine;

/// <summary>
/// Anything a character can pick up; it is on the item layer, 7.
/// </summary>
public abstract class AbstractItem : MonoBehaviour
{
    public abstract void UpdateVisualInHand(bool inHand);
}
