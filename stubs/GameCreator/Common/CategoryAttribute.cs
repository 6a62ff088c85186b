// Stand-in for GameCreator.Runtime.Common.CategoryAttribute (Game Creator 2, Unity asset not available outside Unity).
using System;

namespace GameCreator.Runtime.Common
{
    public class CategoryAttribute : Attribute
    {
        public CategoryAttribute(string p_category)
        {
        }
    }
}
