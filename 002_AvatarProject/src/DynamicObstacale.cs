using System.IO;

/// <summary>
/// A rectangle of cells that can be switched to unwalkable at run time (a door, a moving block).
/// Saved in the map file as four Int32: start row, start column, rows, columns.
/// </summary>
public class DynamicObstacale
{
    public int startRow;
    public int startCol;
    public int rowCount;
    public int colCount;
    public bool enabled;

    public bool IsObstacle(int row, int col)
    {
        return enabled && row >= startRow && row < startRow + rowCount && col >= startCol && col < startCol + colCount;
    }

    /// <summary>Marks (or clears) the rectangle's cells as unwalkable on the map.</summary>
    public void Enable(QTMap map, bool bEnable)
    {
        enabled = bEnable;
        for (int r = startRow; r < startRow + rowCount; r++)
        {
            for (int c = startCol; c < startCol + colCount; c++)
            {
                if (r >= 0 && r < map.rowCount && c >= 0 && c < map.columnCount)
                {
                    map.SetFlag(r, c, CellType.Untwalkable, bEnable);
                }
            }
        }
    }

    public void Write(BinaryWriter bw)
    {
        bw.Write(startRow);
        bw.Write(startCol);
        bw.Write(rowCount);
        bw.Write(colCount);
    }

    public void Read(BinaryReader br)
    {
        startRow = br.ReadInt32();
        startCol = br.ReadInt32();
        rowCount = br.ReadInt32();
        colCount = br.ReadInt32();
    }
}
