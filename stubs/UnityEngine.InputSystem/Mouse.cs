// Stand-in for UnityEngine.InputSystem.Mouse (Unity Input System package, not available outside Unity).
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    public class Mouse
    {
        public static Mouse current { get; } = new Mouse();

        public Vector2Control position { get; } = new Vector2Control();
    }
}
