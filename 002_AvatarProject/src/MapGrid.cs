/// <summary>
/// One cell of a walk map by row (growing toward -Z) and column (growing toward +X).
/// InValidGrid (-1, -1) stands for a position off the map.
/// </summary>
public struct MapGrid
{
    public int row;
    public int col;

    public static readonly MapGrid InValidGrid = new MapGrid(-1, -1);

    public MapGrid(int row, int col)
    {
        this.row = row;
        this.col = col;
    }

    /// <summary>False for InValidGrid and any negative index.</summary>
    public bool isValid()
    {
        return row >= 0 && col >= 0;
    }

    /// <summary>True when the cell lies inside the map's rows and columns.</summary>
    public bool isValid(QTMap map)
    {
        return isValid() && row < map.rowCount && col < map.columnCount;
    }

    public override string ToString()
    {
        return "(" + row + "," + col + ")";
    }
}
