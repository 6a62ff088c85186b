// Stand-in for GameCreator.Runtime.Common.PropertyGetGameObject (Game Creator 2, Unity asset not available outside Unity).
using System;
using UnityEngine;

namespace GameCreator.Runtime.Common
{
    [Serializable]
    public class PropertyGetGameObject
    {
        [SerializeField] private PropertyTypeGetGameObject _property;

        public PropertyGetGameObject()
        {
        }

        public PropertyGetGameObject(PropertyTypeGetGameObject p_property)
        {
            _property = p_property;
        }

        public GameObject Get(Args p_args)
        {
            return _property?.Get(p_args);
        }

        public T Get<T>(Args p_args) where T : Component
        {
            GameObject gameObject = Get(p_args);
            return gameObject != null ? gameObject.GetComponent<T>() : null;
        }

        public override string ToString()
        {
            return _property?.String ?? "(none)";
        }
    }
}
