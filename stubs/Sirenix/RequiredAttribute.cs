// Stand-in for Sirenix.OdinInspector.RequiredAttribute (Odin Inspector, not available outside Unity).
using System;

namespace Sirenix.OdinInspector
{
    public class RequiredAttribute : Attribute
    {
        public InfoMessageType InfoMessageType { get; set; }
    }
}
