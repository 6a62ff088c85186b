// Stand-in for UnityEngine.InputSystem.InputAction (Unity Input System package, not available outside Unity).
namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        public bool IsPressed() => false;
    }
}
