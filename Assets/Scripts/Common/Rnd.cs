using System;
using GameModel;

namespace Assets.Scripts.Common
{
    /// <summary>
    /// The game's random numbers. A tutorial level gets a fixed seed, so its board always comes out the same.
    /// </summary>
    public static class Rnd
    {
        private static Random random = new Random();

        public static int Range(int min, int maxExclusive)
        {
            return random.Next(min, maxExclusive);
        }

        public static void SetupTutorialSeed(TutorialType tutorial)
        {
            switch (tutorial)
            {
                case TutorialType.Swap:
                    random = new Random(1);
                    break;
                case TutorialType.Lock:
                    random = new Random(2);
                    break;
                case TutorialType.Spider:
                    random = new Random(3);
                    break;
                case TutorialType.PowerUp:
                    // The smallest seed whose (3,4)-(3,3) swap lines up exactly four.
                    random = new Random(44);
                    break;
                default:
                    random = new Random(Environment.TickCount);
                    break;
            }
        }
    }
}
