/*
 * A character variant whose ability needs a destructible obstacle in the cell ahead. The check
 * stores that obstacle's collider, and DestroyObstacle later breaks the Rock on it. Activating
 * also calls Exit on a falling-floor trigger under the variant, if one is found.
 */
using FMODUnity;
using UnityEngine;

public class PineCone : AbstractCharacterVariant
{
    Collider obstacle;
    private ParticleSystem smoke;
    protected override bool ExecuteAbility()
    {
        if (CanAbilityBeActivated())
        {
            animator.SetTrigger("Activate");
            
            // The bool result is ignored; only the out trigger matters, and it is checked for null
            // below.
            GameManager.instance.currentLevel.worldManager.IsGridLocationFallingFloor(
                            movementController.currentGridLocation, out FallTrigger ft);
            
            if (ft != null)
                ft.Exit();
                        
            Debug.Log("Activated Pine cone");
            return true;
        }
        return false;
    }

    public override bool CanAbilityBeActivated()
    {
        Vector2Int aheadLocation = rotationController.forward + movementController.currentGridLocation;
        // Each call overwrites obstacle, so DestroyObstacle acts on whatever the latest check
        // found.
        return GameManager.instance.currentLevel.worldManager.IsGridLocationDestructible(aheadLocation, out obstacle);
    }

    public void DestroyObstacle()
    {
        Rock rock = obstacle.gameObject.GetComponentRequired<Rock>();
        rock.BreakRock();
    }

    public void PlaySmoke()
    {
        smoke = gameObject.GetComponentInChildren<ParticleSystem>();
        smoke.Play();
        
    }

    public void PlayCrash()
    {
        RuntimeManager.PlayOneShot("event:/Earth");
    }
}
