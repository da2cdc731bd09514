using UnityEngine;

/// <summary>
/// One water rank (id = rank, from 1): a tile is of the highest rank whose MinWater its water
/// reaches.
/// </summary>
public class WaterRankData : baseTable
{
    public int MinWater { get; private set; }

    public override void loadTable(string[,] grid, int row)
    {
        id = int.Parse(grid[0, row]);
        MinWater = int.Parse(grid[1, row]);
    }
}
