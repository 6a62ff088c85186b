// Stand-in for Sirenix.Serialization.OdinSerializeAttribute (Odin Serializer, not available outside Unity): its fields load like [SerializeField] ones.
using UnityEngine;

namespace Sirenix.Serialization
{
    public class OdinSerializeAttribute : SerializeField
    {
    }
}
