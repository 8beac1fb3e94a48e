/*
 * Level data set in the inspector: swap limits and the prop layouts that GameContext reads by
 * index.
 */
using GameModel;
using UnityEngine;

namespace Assets.Scripts.Model
{
    public class GameLevelModel : MonoBehaviour
    {
        public string LevelId;
        public int LevelNumber;
        /// <summary>
        /// Zero or below disables the swap limit.
        /// </summary>
        public int SwapLimit;
        public int BestSwapLimit;
        public GameFieldElement[] Fields;
    }
}
