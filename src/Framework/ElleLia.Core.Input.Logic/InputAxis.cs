using System;

namespace ElleLia.Core.Input.Logic
{
    public class InputAxis
    {
        public event Action<float> OnPerformed;

        internal void Perform(float p_value)
        {
            OnPerformed?.Invoke(p_value);
        }
    }
}
