/*
 * Turns the InputMaster actions into per-frame values that other scripts poll: two analog axes and
 * six buttons. Axis actions write into private buffers from performed callbacks, and each Update
 * copies those buffers into the exposed fields. Each Update also polls every button's action
 * phase, giving a held flag and a flag that is true only on the first frame of a press.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class InputController : MonoBehaviour
{
    /// <summary>
    /// Serialized so the current values show in the Inspector; Update rewrites them every frame, so
    /// edits made there don't last.
    /// </summary>
    [SerializeField] private Vector2 movementAxis, mouseAxis;

    [SerializeField] private bool pausePressed, activatePressed, swapLeftPressed, swapRightPressed, restartPressed, mouseClickPressed;
    /// <summary>
    /// True only on the frame a button goes from not held to held; ResetInputs clears them at the
    /// start of every Update.
    /// </summary>
    private bool pauseDown, activateDown, swapLeftDown, swapRightDown, restartDown, mouseClickDown;

    private InputMaster inputMaster;

    private void OnEnable()
    {
        // The actions and callbacks are created once and reused on re-enable, so the lambdas are
        // not subscribed twice.
        if (inputMaster == null)
        {
            inputMaster = new InputMaster();

            // Only performed events are handled, so these buffers keep the last performed value
            // until a new one arrives.
            inputMaster.Character.MovementAxis.performed += i =>
            {
                movementInput = i.ReadValue<Vector2>();
            };

            inputMaster.Character.MousePosition.performed += i =>
            {
                mouseInput = i.ReadValue<Vector2>();
            };
        }
        inputMaster.Enable();
    }

    private void OnDisable()
    {
        inputMaster.Disable();
    }

    // Update is called once per frame
    void Update()
    {
        // Must run first: it clears the one-frame flags so a press reported last frame is not
        // reported again.
        ResetInputs();
        MovementAxisInput();
        MouseAxisInput();
        PauseInput();
        ActivateInput();
        SwapLeftInput();
        SwapRightInput();
        RestartInput();
        MouseClickInput();
    }

    void ResetInputs()
    {
        movementAxis = new Vector2(0f, 0f);
        mouseAxis = new Vector2(0f, 0f);
        pauseDown = false;
        activateDown = false;
        swapLeftDown = false;
        swapRightDown = false;
        restartDown = false;
        mouseClickDown = false;
    }

    Vector2 movementInput;
    void MovementAxisInput()
    {
        movementAxis = movementInput;
    }

    Vector2 mouseInput;
    void MouseAxisInput()
    {
        mouseAxis = mouseInput;
    }

    void PauseInput()
    {
        // Here pausePressed still holds last frame's state. E.g. not held last frame and Performed
        // now gives pauseDown true; next frame pausePressed is already true, so pauseDown keeps
        // the false that ResetInputs set.
        if (!pausePressed)
        {
            pauseDown = inputMaster.GameManagement.Pause.phase == InputActionPhase.Performed ? true : false;
        }
        // Stored after the check so the next frame can compare against it.
        pausePressed = inputMaster.GameManagement.Pause.phase == InputActionPhase.Performed ? true : false;
    }

    void ActivateInput()
    {
        if (!activatePressed)
        {
            activateDown = inputMaster.Character.Activate.phase == InputActionPhase.Performed ? true : false;
        }
        activatePressed = inputMaster.Character.Activate.phase == InputActionPhase.Performed ? true : false;
    }

    void SwapLeftInput()
    {
        if (!swapLeftPressed)
        {
            swapLeftDown = inputMaster.Character.SwapLeft.phase == InputActionPhase.Performed ? true : false;
        }
        swapLeftPressed = inputMaster.Character.SwapLeft.phase == InputActionPhase.Performed ? true : false;
    }

    void SwapRightInput()
    {
        if (!swapRightPressed)
        {
            swapRightDown = inputMaster.Character.SwapRight.phase == InputActionPhase.Performed ? true : false;
        }
        swapRightPressed = inputMaster.Character.SwapRight.phase == InputActionPhase.Performed ? true : false;
    }

    void RestartInput()
    {
        if (!restartPressed)
        {
            restartDown = inputMaster.GameManagement.Restart.phase == InputActionPhase.Performed ? true : false;
        }
        restartPressed = inputMaster.GameManagement.Restart.phase == InputActionPhase.Performed ? true : false;
    }

    void MouseClickInput()
    {
        if (!mouseClickPressed)
        {
            mouseClickDown = inputMaster.Character.MouseClick.phase == InputActionPhase.Performed ? true : false;
        }
        mouseClickPressed = inputMaster.Character.MouseClick.phase == InputActionPhase.Performed ? true : false;
    }

    /// <summary>
    /// The Get…Pressed methods report a button held this frame; the Get…Down methods report only
    /// its first held frame.
    /// </summary>
    public bool GetMouseClickPressed()
    {
        return mouseClickPressed;
    }

    public bool GetMouseClickDown()
    {
        return mouseClickDown;
    }

    public bool GetRestartDown()
    {
        return restartDown;
    }

    public bool GetRestartPressed()
    {
        return restartPressed;
    }

    public Vector2 GetMovementAxis()
    {
        return movementAxis;
    }

    public Vector2 GetMouseAxis()
    {
        return mouseAxis;
    }

    public bool GetPausePressed()
    {
        return pausePressed;
    }

    public bool GetPauseDown()
    {
        return pauseDown;
    }

    public bool GetActivatePressed()
    {
        return activatePressed;
    }

    public bool GetActivateDown()
    {
        return activateDown;
    }

    public bool GetSwapLeftPressed()
    {
        return swapLeftPressed;
    }

    public bool GetSwapLeftDown()
    {
        return swapLeftDown;
    }

    public bool GetSwapRightPressed()
    {
        return swapRightPressed;
    }

    public bool GetSwapRightDown()
    {
        return swapRightDown;
    }
}
