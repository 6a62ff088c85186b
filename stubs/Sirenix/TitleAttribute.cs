// Stand-in for Sirenix.OdinInspector.TitleAttribute (Odin Inspector, not available outside Unity).
using System;

namespace Sirenix.OdinInspector
{
    public class TitleAttribute : Attribute
    {
        public TitleAttribute(string p_title)
        {
            Title = p_title;
        }

        public string Title { get; }
    }
}
