// Stand-in for GameCreator.Runtime.Common.GetGameObjectInstance (Game Creator 2, Unity asset not available outside Unity).
using System;
using UnityEngine;

namespace GameCreator.Runtime.Common
{
    [Serializable]
    public class GetGameObjectInstance : PropertyTypeGetGameObject
    {
        [SerializeField] private GameObject _gameObject;

        public override string String => _gameObject != null ? _gameObject.name : "(none)";

        public override GameObject Get(Args p_args)
        {
            return _gameObject;
        }

        public static PropertyGetGameObject Create(GameObject p_gameObject)
        {
            return new PropertyGetGameObject(new GetGameObjectInstance { _gameObject = p_gameObject });
        }
    }
}
