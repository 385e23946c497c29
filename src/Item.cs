using UnityEngine;

/// <summary>
/// A plain pick-up: held in hand, it shrinks to half its size.
/// </summary>
public class Item : AbstractItem
{
    public override void UpdateVisualInHand(bool inHand)
    {
        transform.localScale = inHand ? Vector3.one * 0.5f : Vector3.one;
    }
}
