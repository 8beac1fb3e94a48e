/*
 * Serializable prop layouts. Each array holds one bitmask byte per grid row, and
 * GameContext.GenerateProps reads them.
 */
using System;

namespace Assets.Scripts.Model
{
    [Serializable]
    public class GameFieldModel
    {
        public byte[] BlockedCells;
        public byte[] LockCells;
        public byte[] SkullCells;
        public byte[] SpiderCells;
    }

    [Serializable]
    public class GameFieldElement
    {
        [GameFieldDrawer]
        public GameFieldModel Field;
    }
}
