// Stand-in for GameCreator.Runtime.Common.Args (Game Creator 2, Unity asset not available outside Unity).
using UnityEngine;

namespace GameCreator.Runtime.Common
{
    public class Args
    {
        public GameObject Self { get; }
        public GameObject Target { get; }

        public Args(GameObject p_self) : this(p_self, p_self)
        {
        }

        public Args(GameObject p_self, GameObject p_target)
        {
            Self = p_self;
            Target = p_target;
        }
    }
}
