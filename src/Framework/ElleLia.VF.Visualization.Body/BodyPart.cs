/*
 * Flag set of body parts that can be combined bitwise, such as Torso | Arms.
 */
using System;

namespace ElleLia.VF.Visualization.Body
{
    [Flags]
    public enum BodyPart
    {
        Torso = 1 << 1,
        Arms = 1 << 2
    }
}
