/*
 * Tutorial identifiers used as keys in PlayerData.CompletedTutorials; values step by hundreds, and
 * 300 is unused.
 */
namespace GameModel
{
    public enum TutorialType
    {
        None,

        Swap = 100,
        PowerUp = 200,
        Hyperstar = 400,
        BoosterRemove = 500,
        BoosterShuffle = 600,
        BoosterMoves = 700,
        Shop = 800,
        Block = 900,
        Collect = 1000,
        PreGameBoosters = 1100,

        Welcome = 1200,

        Lock = 1300,
        /// <summary>
        /// Victory variants take their base value plus ten, e.g. Lock 1300 and LockVictory 1310.
        /// </summary>
        LockVictory = 1310,

        Skull = 1400,
        SkullVictory = 1410,

        Time = 1500,

        Spider = 1600,
        SpiderVictory = 1610,

        GrayGolem = 1700,
        BlueGolem = 1800,

        Moves = 1900
    }
}
