// Stand-in for GameCreator.Runtime.Behavior.Processor, the behaviour graph runner component (Game Creator 2, Unity asset not available outside Unity).
using UnityEngine;

namespace GameCreator.Runtime.Behavior
{
    /// <summary>
    /// Empty here, so no behaviour graph ever runs.
    /// </summary>
    public class Processor : MonoBehaviour
    {
    }
}
