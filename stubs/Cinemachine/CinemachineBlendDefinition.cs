// Stand-in for Cinemachine.CinemachineBlendDefinition (Cinemachine package, not available outside Unity).
using System;

namespace Cinemachine
{
    [Serializable]
    public struct CinemachineBlendDefinition
    {
        /// <summary>
        /// Cinemachine offers more styles, such as Linear and Custom.
        /// </summary>
        public enum Style
        {
            Cut,
            EaseInOut
        }

        public Style m_Style;
        public float m_Time;

        public CinemachineBlendDefinition(Style p_style, float p_time)
        {
            m_Style = p_style;
            m_Time = p_time;
        }

        public float BlendTime => m_Style == Style.Cut ? 0f : m_Time;
    }
}
