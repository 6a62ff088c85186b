// Stand-in for the Game Creator Marker component (Game Creator 2, Unity asset not available outside Unity).
using UnityEngine;

namespace GameCreator.Runtime.Common
{
    public class Marker : MonoBehaviour
    {
        [SerializeField] private float _stopDistance;

        public float StopDistance => _stopDistance;
    }
}
