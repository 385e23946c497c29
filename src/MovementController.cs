/*
 * Moves its object one grid step at a time on the horizontal plane. While the variant can be
 * controlled, input picks a neighbouring walkable cell as the destination. Each frame, the
 * position is eased from the last world position to that cell along a curve. Other code can set
 * any destination through SetNewDestination, so one move can span several cells. Once the position
 * maps to the destination cell, the floor there is checked, and a missing floor locks movement and
 * starts the fall animation.
 */
using System;
using FMODUnity;
using UnityEngine;

public class MovementController : MonoBehaviour
{
    [Range(0.0001f, 1f)]
    [Tooltip("The time it takes to move between cells")]
    [SerializeField]
    private float _speed = 0.7f;

    [SerializeField]
    private AnimationCurve movementCurve;
   

    public float speed => _speed;
    public Vector2Int desiredGridLocation { get; private set; }
    /// <summary>
    /// Derived from the world position, so it can equal the destination cell before the move
    /// finishes.
    /// </summary>
    public Vector2Int currentGridLocation => transform.position.ToVectorInt().ToVector2IntWithoutY();
    public bool isInDesiredGridLocation => currentGridLocation == desiredGridLocation;
    public Vector2 lastWorldLocation { get; private set; }
    public Vector2 currentWorldLocation => transform.position.ToVector2WithoutY();
    /// <summary>
    /// Unity's Vector2 equality tolerates tiny differences, so this holds once the eased position
    /// reaches the cell.
    /// </summary>
    public bool isInDesiredWorldLocation => currentWorldLocation == desiredGridLocation;

    private float movementElapsedTime;
    [SerializeField]
    private ParticleSystem walkParticles;
    private Animator anim;
    [NonSerialized]
    public bool lockMovement;

    private AbstractCharacterVariant variant;
    private void Awake()
    {
        anim = GetComponent<Animator>();
        // Starting with the destination at the current cell leaves Move nothing to do unless the
        // start position is off its cell.
        desiredGridLocation = currentGridLocation;
        lastWorldLocation = transform.position.ToVector2WithoutY();
    }
    
    private void Start()
    {
        variant = GetComponent<AbstractCharacterVariant>();
    }

    private void Update()
    {
        if(variant.CanBeControlled()) UpdateDesiredPosition();
        
        if (!lockMovement)
            Move(Time.deltaTime);
    }

    private void UpdateDesiredPosition()
    {
        Vector2 movementAxis = GameManager.instance.inputController.GetMovementAxis();
        if (movementAxis == Vector2.zero)
            return;

        Vector2Int newDesiredPosition = desiredGridLocation;
        
        // Only one axis counts per frame, x before y, so a diagonal input moves sideways.
        if(movementAxis.x < 0.0f)
            newDesiredPosition.x--;
        else if(movementAxis.x > 0.0f)
            newDesiredPosition.x++;
        else if(movementAxis.y < 0.0f)
            newDesiredPosition.y--;
        else if(movementAxis.y > 0.0f)
            newDesiredPosition.y++;

        if (newDesiredPosition == desiredGridLocation) return;

        // A new target is taken only after the previous move has reached its cell; input during a
        // move is dropped.
        if (isInDesiredWorldLocation == false)
            return;
            
        if(GameManager.instance.currentLevel.worldManager.IsGridLocationWalkable(newDesiredPosition) == false)
            return;

        SetNewDestination(newDesiredPosition);
    }

    public void SetNewDestination(Vector2Int newDesiredGridLocation)
    {
        desiredGridLocation = newDesiredGridLocation;
        // The current position becomes the start of the ease, so a destination set mid-move
        // continues from where the object is.
        lastWorldLocation = transform.position.ToVector2WithoutY();
        movementElapsedTime = 0.0f;
        anim.Play("Walk");
        // Play(false) starts only this particle system, not its children.
        walkParticles.Play(false);
    }
    
    private void Move(float deltaTime)
    {
        if (currentWorldLocation == desiredGridLocation)
            return;
        
        if (isInDesiredWorldLocation == true)
            return;
        
        movementElapsedTime += deltaTime / speed;
        // Clamping keeps t at the curve's end value after the move time has passed.
        float t = movementCurve.Evaluate(Mathf.Clamp01(movementElapsedTime));
        Vector2 newLocation2D = Vector2.Lerp(lastWorldLocation, desiredGridLocation, t);
        transform.position = newLocation2D.ToVector3NewY();

        // The floor is checked every frame from the moment the position maps to the destination
        // cell until the move ends, so a fall can start before the object is centred.
        if(isInDesiredGridLocation)
            CheckFloor();
    }

    private void CheckFloor()
    {
        // Variants with lizard set never fall.
        if (variant.lizard == false)
        {
            if (GameManager.instance.currentLevel.worldManager.IsGridLocationFloor(currentGridLocation) == false)
            {
                // While lockMovement is set, Update stops calling Move, which freezes the
                // horizontal position while the fall animation moves the object down.
                lockMovement = true;
                RuntimeManager.PlayOneShot("event:/Falling");
    
                variant.PlayFallAnimation();
    
    
            }
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = isInDesiredGridLocation ? Color.green : Color.red;
        Gizmos.DrawSphere(desiredGridLocation.ToVector3IntNewY(2), 0.35f);
        
        Gizmos.color = isInDesiredWorldLocation ? Color.cyan : Color.black;
        Gizmos.DrawWireSphere(desiredGridLocation.ToVector3IntNewY(2), 0.4f);
        
        if (!Application.isPlaying)
            return;
        
        Gizmos.color = GameManager.instance.currentLevel.worldManager.IsGridLocationFloor(currentGridLocation) ? Color.blue : Color.yellow;
        Gizmos.DrawSphere(currentGridLocation.ToVectorFloat().ToVector3NewY(2.65f), 0.15f);
    }
}
