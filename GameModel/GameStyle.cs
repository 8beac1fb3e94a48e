/*
 * Game styles; only Gems exists besides the None default.
 */
namespace GameModel
{
    public enum GameStyle
    {
        None,
        Gems = 100
    }
}
