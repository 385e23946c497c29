/*
 * A character variant whose ability plays the animator's Activate trigger when a one-cell gap lies
 * ahead with ground beyond it. ExecuteAbility repeats the check, so a failed check returns false
 * and ActivateAbility leaves the variant unactivated.
 */
using UnityEngine;

public class Bridge : AbstractCharacterVariant
{
    protected override bool ExecuteAbility()
    {
        if (CanAbilityBeActivated() == false)
            return false;
        
        animator.SetTrigger("Activate");
        Debug.Log("Activated Bridge");
        return true;
    }

    /// <summary>
    /// Needs an empty cell ahead, a non-empty cell two ahead and no falling floor here or two
    /// ahead.
    /// </summary>
    public override bool CanAbilityBeActivated()
    {
        Vector2Int tileAheadLocation = rotationController.forward + movementController.currentGridLocation;
        bool isForwardGridLocationEmpty = GameManager.instance.currentLevel.worldManager.IsGridLocationEmpty(tileAheadLocation);
        
        // forward * 2 doubles the unit step, e.g. forward (0,1) from cell (3,4) gives (3,6).
        Vector2Int twoTilesAheadLocation = rotationController.forward * 2 + movementController.currentGridLocation;
        bool isTwoTilesAheadNotEmpty = GameManager.instance.currentLevel.worldManager.IsGridLocationEmpty(twoTilesAheadLocation) == false;
        
        bool isFallingFloorAtEitherEnd =
            GameManager.instance.currentLevel.worldManager.IsGridLocationFallingFloor(
                movementController.currentGridLocation, out FallTrigger ft) ||
            GameManager.instance.currentLevel.worldManager.IsGridLocationFallingFloor(twoTilesAheadLocation, out ft);
        
        return isForwardGridLocationEmpty && isTwoTilesAheadNotEmpty && isFallingFloorAtEitherEnd == false;
    }
    
    void OnDrawGizmos()
    {
        if (!Application.isPlaying)
            return;

        // The sphere sits 1.5 cells ahead, between the gap and the far cell, and is green when the
        // ability could fire now.
        Vector2 pos = rotationController.forward.ToVectorFloat() * 1.5f + movementController.currentGridLocation;
        Gizmos.color = CanAbilityBeActivated() ? Color.green : Color.red;
        Gizmos.DrawSphere(pos.ToVector3NewY(0.0f), 0.25f);
    }
}
