/*
 * Button input that pairs an Input System action with an OnPerformed event, which Perform raises.
 */
using System;
using UnityEngine.InputSystem;

namespace ElleLia.Core.Input.Logic
{
    public class InputButton
    {
        public event Action OnPerformed;

        public InputAction Action { get; } = new InputAction();

        internal void Perform()
        {
            OnPerformed?.Invoke();
        }
    }
}
