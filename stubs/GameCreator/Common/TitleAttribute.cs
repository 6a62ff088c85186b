// Stand-in for GameCreator.Runtime.Common.TitleAttribute (Game Creator 2, Unity asset not available outside Unity).
using System;

namespace GameCreator.Runtime.Common
{
    public class TitleAttribute : Attribute
    {
        public TitleAttribute(string p_title)
        {
        }
    }
}
