using UnityEngine;

/// <summary>
/// One height of the island (id = height): the ground a tile of that height becomes at each water
/// rank.
/// </summary>
public class GroundTableData : baseTable
{
    /// <summary>
    /// Index rank - 1: the ground at water rank 1, 2, ... up to the top rank.
    /// </summary>
    public GroundType[] GroundOfWaterRank { get; private set; }

    public override void loadTable(string[,] grid, int row)
    {
        id = int.Parse(grid[0, row]);
        int ranks = 0;
        while (grid[ranks + 1, row] != null && grid[ranks + 1, row] != string.Empty)
        {
            ranks++;
        }
        GroundOfWaterRank = new GroundType[ranks];
        for (int i = 0; i < ranks; i++)
        {
            GroundOfWaterRank[i] = (GroundType)int.Parse(grid[i + 1, row]);
        }
    }
}
