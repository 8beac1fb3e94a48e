/*
 * Mana kinds, with None as the zero default and values spaced by hundreds.
 */
namespace GameModel
{
    public enum ManaType
    {
        None,
        Gray = 100,
        Blue = 200
    }
}
