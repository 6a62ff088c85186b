// Stand-in for UnityEngine.Analytics.Gender (Unity Analytics package, not available outside Unity).
namespace UnityEngine.Analytics
{
    public enum Gender
    {
        Male,
        Female,
        Unknown
    }
}
