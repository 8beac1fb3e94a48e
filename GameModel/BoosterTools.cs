using System.Linq;

namespace GameModel
{
    /// <summary>
    /// Содержит статический набор бустеров.
    /// </summary>
    public static class BoosterTools
    {
        /// <summary>
        /// Набор бустеров.
        /// </summary>
        public static BoosterType[] All =
        {
            BoosterType.Shuffle,
            BoosterType.Moves,
            BoosterType.RemoveItem,
            BoosterType.Hypercolor,
            BoosterType.Horizontal,
            BoosterType.Vertical,
            BoosterType.BothLines
        };
    }
}
