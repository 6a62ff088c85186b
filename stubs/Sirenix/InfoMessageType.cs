// Stand-in for Sirenix.OdinInspector.InfoMessageType (Odin Inspector, not available outside Unity).
namespace Sirenix.OdinInspector
{
    public enum InfoMessageType
    {
        Warning
    }
}
