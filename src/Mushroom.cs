/*
 * A character variant whose ability plays the Activate trigger when the variant is not standing on
 * a falling floor. It also launches any body on layer 6 that enters its trigger. The launched
 * variant gets a new destination up to three cells ahead along its facing, plus a jump animation
 * timed to its move speed and a sound.
 */
using FMODUnity;
using UnityEngine;

public class Mushroom : AbstractCharacterVariant
{
    protected override bool ExecuteAbility()
    {
        if (CanAbilityBeActivated() == false)
            return false;
        
        animator.SetTrigger("Activate");
        return true;
    }
    
    public override bool CanAbilityBeActivated()
    {
        return GameManager.instance.currentLevel.worldManager.IsGridLocationFallingFloor(
            movementController.currentGridLocation, out FallTrigger ft) == false;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 6)
        {
            Debug.Log("Fiuuuum! - Y voló");
            var target = other.gameObject.GetComponent<AbstractCharacterVariant>();
            Vector2Int dir = target.rotationController.forward;
            
            // The farthest of three, two or one cells past the target's destination that is
            // walkable or empty wins, e.g. facing (1,0) from destination (2,5), (5,5) is tried
            // first, then (4,5), then (3,5).
            if (GameManager.instance.currentLevel.worldManager.IsGridLocationWalkable(target.movementController.desiredGridLocation + dir*3) ||
                GameManager.instance.currentLevel.worldManager.IsGridLocationEmpty(target.movementController.desiredGridLocation  + dir*3))
            {
                target.movementController.SetNewDestination(target.movementController.desiredGridLocation + dir*3);
            }
                
            else if (GameManager.instance.currentLevel.worldManager.IsGridLocationWalkable(target.movementController.desiredGridLocation  + dir*2) ||
                     GameManager.instance.currentLevel.worldManager.IsGridLocationEmpty(target.movementController.desiredGridLocation + dir*2))
            {
                target.movementController.SetNewDestination(target.movementController.desiredGridLocation + dir*2);
            }
                
            else if (GameManager.instance.currentLevel.worldManager.IsGridLocationWalkable(target.movementController.desiredGridLocation + dir) ||
                     GameManager.instance.currentLevel.worldManager.IsGridLocationEmpty(target.movementController.desiredGridLocation + dir))
            {
                target.movementController.SetNewDestination(target.movementController.desiredGridLocation + dir);
            }
                
                
            // The sound and jump play even when none of the three cells qualifies and the
            // destination stays unchanged.
            RuntimeManager.PlayOneShot("event:/Boing");
            target.PlayJumpAnimation();
        }
    }
    
 }
