// Stand-in for Sirenix.OdinInspector.SerializedScriptableObject (Odin Inspector, not available outside Unity).
using UnityEngine;

namespace Sirenix.OdinInspector
{
    public abstract class SerializedScriptableObject : ScriptableObject
    {
    }
}
