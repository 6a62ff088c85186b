// Stand-in for GameCreator.Runtime.Common.VersionAttribute (Game Creator 2, Unity asset not available outside Unity).
using System;

namespace GameCreator.Runtime.Common
{
    public class VersionAttribute : Attribute
    {
        public VersionAttribute(int p_major, int p_minor, int p_patch)
        {
        }
    }
}
