// Stand-in for UnityEngine.Serialization.FormerlySerializedAsAttribute (Unity engine, not available outside Unity).
using System;

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute;
}
