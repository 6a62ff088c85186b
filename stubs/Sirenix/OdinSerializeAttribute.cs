// Stand-in for Sirenix.Serialization.OdinSerializeAttribute (Odin Serializer, not available outside Unity).
using System;

namespace Sirenix.Serialization
{
    public class OdinSerializeAttribute : Attribute
    {
    }
}
