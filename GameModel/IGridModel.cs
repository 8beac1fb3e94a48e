/*
 * Grid source that GameData.SetupCells copies row by row into Cells.
 */
namespace GameModel
{
    public interface IGridModel
    {
        int Width { get; }
        int Height { get; }

        SerializedCell GetCell(int x, int y);
    }
}
