// Stand-in for GameCreator.Runtime.Common.PropertyGetPosition, a fixed position (Game Creator 2, Unity asset not available outside Unity).
using System;
using UnityEngine;

namespace GameCreator.Runtime.Common
{
    [Serializable]
    public class PropertyGetPosition
    {
        [SerializeField] private Vector3 _position;

        public PropertyGetPosition()
        {
        }

        public PropertyGetPosition(Vector3 p_position)
        {
            _position = p_position;
        }

        public Vector3 Get(Args p_args)
        {
            return _position;
        }
    }
}
