/*
 * Cell effect kinds, stored per cell in SerializedCell.EffectType.
 */
using System;

namespace GameModel
{
    public enum EffectType
    {
        None,
        NineCells,
        Horizontal,
        Random = 7,
        /// <summary>
        /// Implicit value 8, following Random = 7.
        /// </summary>
        Vertical,
        BothLines = 10,
        HyperColor = 100,
        Warden,
        KnightTower
    }
}
