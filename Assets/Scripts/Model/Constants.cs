/*
 * Holds the fixed tuning values shared by the model: an 8x8 grid, animation timings and
 * velocities, golem mana values, and the view pool sizes. GameContext.SafeChecks compares each
 * live pool count against these sizes and logs a warning on any mismatch.
 */
using Assets.Scripts.Common;
using UnityEngine;

namespace Assets.Scripts.Model
{
    public static class Constants
    {
        #region Constants

        // Size
        public const int GridWidth = 8;
        public const int GridHeight = 8;
        public const float ItemSize = 0.6f;

        // Times
        public const float HintDelayTime = 10f;
        public const float ItemFallVelocity = 10f;
        public const float ItemFirstRespawnDelayByRow = 0.35f;
        public const float ItemFirstRespawnDelay = 0.1f;
        public const float ItemMoveVelocity = 2.5f;
        public const float ItemMergeVelocity = 2.5f;
        public const int LineCombo = 4;
        public const float MergeDelay = 0.25f;
        public const float DestroyDelay = 0.2f;
        public const float MagicDestroyDelay = 0.25f;
        public const float SerializationTime = 15f;

        // Monsters
        public const int GrayGolemMana = 80;
        public const int BlueGolemMana = 100;

        // Game Props
        public const float PropRespawnTime = 0.5f;

        // Count
        public const int Chapters = 9;
        public const int LevelsPerChapter = 30;
        /// <summary>
        /// Must stay equal to Chapters * LevelsPerChapter (9 * 30 = 270), because nothing computes
        /// it.
        /// </summary>
        public const int Levels = 270;
        /// <summary>
        /// GameContext.SafeChecks expects each pool to hold exactly this many views whenever no
        /// level is live, so a pool's capacity and its constant must change together.
        /// </summary>
        public const int ItemPoolSize = 192; // game items
        public const int EffectPoolSize = 64; // magic items
        public const int StaticPropPoolSize = 192; // cell static props
        public const int DynamicPropPoolSize = 128; // cell dynamic props

        #endregion

        public static readonly object Lock = new object();
    }
}
