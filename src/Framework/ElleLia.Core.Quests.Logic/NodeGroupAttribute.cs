/*
 * Class-only attribute that tags a node type with a group name, fixed at construction.
 */
using System;

namespace ElleLia.Core.Quests.Logic
{
    [AttributeUsage(AttributeTargets.Class)]
    public class NodeGroupAttribute : Attribute
    {
        public NodeGroupAttribute(string p_group)
        {
            Group = p_group;
        }

        public string Group { get; }
    }
}
