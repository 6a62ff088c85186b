// Stand-in for UnityEngine.InputSystem.Controls.Vector2Control (Unity Input System package, not available outside Unity).
namespace UnityEngine.InputSystem.Controls
{
    public class Vector2Control
    {
        public Vector2 ReadValue() => default;
    }
}
