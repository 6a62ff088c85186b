/*
 * Axis-style input that carries a float value to its OnPerformed subscribers.
 */
using System;

namespace ElleLia.Core.Input.Logic
{
    public class InputAxis
    {
        public event Action<float> OnPerformed;
    }
}
