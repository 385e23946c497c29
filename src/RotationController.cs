/*
 * Turns a serialized child transform to face one of four yaws. While the variant can be
 * controlled, movement input chooses -90, 90, 180 or 0 degrees, and each frame the rotation is
 * slerped from where the turn started along a curve. forward turns the target yaw into a grid
 * step, which Bridge, PineCone and Mushroom use to find the cells ahead. forward is driven by the
 * target rotation, not the current one, so a turn counts as done the moment it is chosen.
 */
using UnityEngine;

public class RotationController : MonoBehaviour
{
    [Range(0.0001f, 1f)]
    [Tooltip("The time it takes to rotate")]
    [SerializeField]
    private float speed = 0.7f;

    [SerializeField]
    private AnimationCurve rotationCurve;

    private float movementElapsedTime;
    [SerializeField]
    private Transform rotativeThings;
    private AbstractCharacterVariant variant;

    public Quaternion desiredRotation { get; private set; }
    public Quaternion lastRotation { get; private set; }
    public Quaternion currentRotation => rotativeThings.rotation;
    
    private bool isInDesiredRotation => currentRotation == desiredRotation;
    
    void Awake()
    {
        desiredRotation = currentRotation;
        lastRotation = rotativeThings.rotation;
    }
    
    void Start()
    {
        variant = GetComponent<AbstractCharacterVariant>();
        // Every variant starts by turning to 180 degrees, the same yaw as downward input, whatever
        // its placed rotation.
        SetNewRotation(Quaternion.Euler(0.0f, 180.0f, 0.0f));
    }
    
    void Update()
    {
        if(variant.CanBeControlled()) UpdateDesiredPosition();
        Rotate(Time.deltaTime);
    }

    private void UpdateDesiredPosition()
    {
        Vector2 movementAxis = GameManager.instance.inputController.GetMovementAxis();
        if (movementAxis == Vector2.zero)
            return;

        Quaternion newDesiredRotation = Quaternion.identity;
        
        // x is checked before y, matching MovementController, so the facing agrees with the chosen
        // cell.
        if(movementAxis.x < 0.0f)
            newDesiredRotation = Quaternion.Euler(0.0f, -90.0f, 0.0f);
        else if(movementAxis.x > 0.0f)
            newDesiredRotation = Quaternion.Euler(0.0f, 90.0f, 0.0f);
        else if(movementAxis.y < 0.0f)
            newDesiredRotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
        else if(movementAxis.y > 0.0f)
            newDesiredRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);

        if (newDesiredRotation == desiredRotation) return;

        SetNewRotation(newDesiredRotation);
    }
    
    private void SetNewRotation(Quaternion newDesiredRotation)
    {
        desiredRotation = newDesiredRotation;
        lastRotation = rotativeThings.rotation;
        movementElapsedTime = 0.0f;
    }
    
    private void Rotate(float deltaTime)
    {
        if (isInDesiredRotation)
            return;
        
        // With speed 0.7, a turn takes 0.7 seconds; clamping holds t at the curve's end value
        // afterwards.
        movementElapsedTime += deltaTime / speed;
        float t = rotationCurve.Evaluate(Mathf.Clamp01(movementElapsedTime));
        Quaternion newRotation = Quaternion.Slerp(lastRotation, desiredRotation, t);
        rotativeThings.rotation = newRotation;
    }
    
    /// <summary>
    /// Rotates Vector3.forward by the target yaw and drops y, e.g. a 90 degree yaw turns (0,0,1)
    /// toward (1,0,0), giving a step of (1,0).
    /// </summary>
    public Vector2Int forward => (desiredRotation * Vector3.forward).ToVectorInt().ToVector2IntWithoutY();
}
