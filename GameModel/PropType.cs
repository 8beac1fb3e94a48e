/*
 * Combinable cell modifier bit flags, stored as an int in SerializedCell.PropTypeInt.
 */
using System;

namespace GameModel
{
    [Flags]
    public enum PropType
    {
        None,
        Block = 1,
        Lock = 2,
        Skull = 4,
        Shield = 8,
        Spider = 16
    }
}
