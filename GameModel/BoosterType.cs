/*
 * Booster kinds, spaced by hundreds; BoosterTools.All lists every one except None.
 */
namespace GameModel
{
    public enum BoosterType
    {
        None,

        Shuffle = 100,
        Moves = 200,
        RemoveItem = 300,
        Hypercolor = 400,
        Horizontal = 500,
        Vertical = 600,
        BothLines = 700
    }
}
