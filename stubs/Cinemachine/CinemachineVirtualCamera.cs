// Stand-in for Cinemachine.CinemachineVirtualCamera (Cinemachine package, not available outside Unity).
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public LensSettings m_Lens;

        public string Name => name;
    }
}
