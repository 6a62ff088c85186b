// Stand-in for UnityEngine.InputSystem.InputAction (Unity Input System package, not available outside Unity).
// Pressed is the host's: it holds the key down or lets it go.
namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        public bool Pressed { get; set; }

        public bool IsPressed() => Pressed;
    }
}
