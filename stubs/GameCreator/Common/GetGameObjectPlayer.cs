// Stand-in for GameCreator.Runtime.Common.GetGameObjectPlayer (Game Creator 2, Unity asset not available outside Unity).
using System;
using UnityEngine;

namespace GameCreator.Runtime.Common
{
    [Serializable]
    public class GetGameObjectPlayer : PropertyTypeGetGameObject
    {
        public override string String => "Player";

        public override GameObject Get(Args p_args)
        {
            // Finds by tag; Game Creator uses its player character.
            return GameObject.FindWithTag("Player");
        }

        public static PropertyGetGameObject Create()
        {
            return new PropertyGetGameObject(new GetGameObjectPlayer());
        }
    }
}
