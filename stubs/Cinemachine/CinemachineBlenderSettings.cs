// Stand-in for Cinemachine.CinemachineBlenderSettings (Cinemachine package, not available outside Unity).
using System;
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineBlenderSettings : ScriptableObject
    {
        [Serializable]
        public struct CustomBlend
        {
            public string m_From;
            public string m_To;
            public CinemachineBlendDefinition m_Blend;
        }

        public CustomBlend[] m_CustomBlends;

        public CinemachineBlendDefinition GetBlendForVirtualCameras(string p_fromCameraName, string p_toCameraName,
            CinemachineBlendDefinition p_defaultBlend)
        {
            foreach (CustomBlend blend in m_CustomBlends ?? Array.Empty<CustomBlend>())
            {
                // Only exact name pairs match in this stub; Cinemachine also matches its
                // any-camera wildcard entries.
                if (blend.m_From == p_fromCameraName && blend.m_To == p_toCameraName)
                {
                    return blend.m_Blend;
                }
            }

            return p_defaultBlend;
        }
    }
}
