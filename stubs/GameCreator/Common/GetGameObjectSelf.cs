// Stand-in for GameCreator.Runtime.Common.GetGameObjectSelf (Game Creator 2, Unity asset not available outside Unity).
using System;
using UnityEngine;

namespace GameCreator.Runtime.Common
{
    [Serializable]
    public class GetGameObjectSelf : PropertyTypeGetGameObject
    {
        public override string String => "Self";

        public override GameObject Get(Args p_args)
        {
            return p_args.Self;
        }

        public static PropertyGetGameObject Create()
        {
            return new PropertyGetGameObject(new GetGameObjectSelf());
        }
    }
}
