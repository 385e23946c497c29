// Stand-in for the Unity engine's packages, which no registry serves: the UI Graphic, the Input
// System (the host moves a control with InputSystem.Set), FMOD's one-shot sounds (printed) and
// Cinemachine's virtual camera priority. Only what the game, the example and the tests use.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public virtual void SetVerticesDirty() { }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent { }
}

namespace UnityEngine.Serialization
{
    public class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}

namespace UnityEngine.InputSystem
{
    public enum InputActionPhase { Disabled, Waiting, Performed }

    public enum InputActionType { Button, PassThrough }

    /// <summary>A Button is Performed while its control is held; a PassThrough raises performed on every change.</summary>
    public class InputAction
    {
        readonly InputActionType type;
        readonly string binding;
        public InputActionPhase phase { get; private set; }
        public event Action<CallbackContext> performed;

        public InputAction(string name, InputActionType type, string binding)
        {
            this.type = type;
            this.binding = binding;
        }

        public void Enable()
        {
            if (phase == InputActionPhase.Disabled)
                InputSystem.actions.Add(this);
            phase = InputActionPhase.Waiting;
        }

        public void Disable()
        {
            InputSystem.actions.Remove(this);
            phase = InputActionPhase.Disabled;
        }

        internal void Change(string control, Vector2 value)
        {
            if (control != binding)
                return;
            bool wasPerformed = phase == InputActionPhase.Performed;
            if (type == InputActionType.Button)
                phase = value != Vector2.zero ? InputActionPhase.Performed : InputActionPhase.Waiting;
            if (type == InputActionType.PassThrough || (phase == InputActionPhase.Performed && !wasPerformed))
                performed?.Invoke(new CallbackContext(value));
        }

        public readonly struct CallbackContext
        {
            readonly Vector2 value;
            public CallbackContext(Vector2 value) { this.value = value; }
            public T ReadValue<T>() where T : struct => (T)(object)value;
        }
    }

    public static class InputSystem
    {
        internal static readonly List<InputAction> actions = new List<InputAction>();

        /// <summary>Stand-in for a device: moves a control ("&lt;Keyboard&gt;/space" held is any non-zero value).</summary>
        public static void Set(string control, Vector2 value)
        {
            foreach (var action in actions.ToArray())
                action.Change(control, value);
        }
    }
}

namespace FMODUnity
{
    public static class RuntimeManager
    {
        public static void PlayOneShot(string path) => UnityEngine.Engine.Print("Sound " + path);
    }
}

namespace Cinemachine
{
    public class CinemachineVirtualCamera : UnityEngine.MonoBehaviour
    {
        public int Priority = 10;
    }
}
