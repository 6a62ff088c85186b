// Stand-in for UnityEngine.AnimatorStateInfo (Unity engine, not available outside Unity).
namespace UnityEngine
{
    public readonly struct AnimatorStateInfo(string p_stateName)
    {
        public bool IsName(string p_name) => p_name == p_stateName;
    }
}
