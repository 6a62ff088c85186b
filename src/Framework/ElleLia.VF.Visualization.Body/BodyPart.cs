using System;

namespace ElleLia.VF.Visualization.Body
{
    [Flags]
    public enum BodyPart
    {
        Head = 1 << 0,
        Torso = 1 << 1,
        Arms = 1 << 2,
        Hands = 1 << 3,
        Legs = 1 << 4,
        Feet = 1 << 5
    }
}
