using UnityEngine.InputSystem;

/// <summary>
/// The game's input actions, as Unity's generator writes them from the InputMaster asset: the
/// Character and GameManagement maps. The axes pass every change through, zero included; buttons
/// are Performed while held.
/// </summary>
public class InputMaster
{
    public class CharacterActions
    {
        public readonly InputAction MovementAxis = new InputAction("MovementAxis", InputActionType.PassThrough, "<Gamepad>/leftStick");
        public readonly InputAction MousePosition = new InputAction("MousePosition", InputActionType.PassThrough, "<Mouse>/position");
        public readonly InputAction Activate = new InputAction("Activate", InputActionType.Button, "<Keyboard>/space");
        public readonly InputAction SwapLeft = new InputAction("SwapLeft", InputActionType.Button, "<Keyboard>/q");
        public readonly InputAction SwapRight = new InputAction("SwapRight", InputActionType.Button, "<Keyboard>/e");
        public readonly InputAction MouseClick = new InputAction("MouseClick", InputActionType.Button, "<Mouse>/leftButton");
    }

    public class GameManagementActions
    {
        public readonly InputAction Pause = new InputAction("Pause", InputActionType.Button, "<Keyboard>/escape");
        public readonly InputAction Restart = new InputAction("Restart", InputActionType.Button, "<Keyboard>/r");
    }

    public readonly CharacterActions Character = new CharacterActions();
    public readonly GameManagementActions GameManagement = new GameManagementActions();

    private InputAction[] actions => new[] { Character.MovementAxis, Character.MousePosition, Character.Activate, Character.SwapLeft, Character.SwapRight, Character.MouseClick, GameManagement.Pause, GameManagement.Restart };

    public void Enable()
    {
        foreach (InputAction action in actions)
            action.Enable();
    }

    public void Disable()
    {
        foreach (InputAction action in actions)
            action.Disable();
    }
}
