/*
 * Reads one row into a ground type from column 2 and 25 water-rank integers from columns 3 through
 * 27, the same layout as the ground combination table.
 */
using UnityEngine;

public class CombineWaterRankData : baseTable {

    const int GROUND_COUNT = 25;

    public GroundType type;

    public int[] WaterRank { get; private set; }

    public override void loadTable(string[,] grid, int row)
    {
        id = int.Parse(grid[0, row]);
        type = (GroundType)int.Parse(grid[2, row]);

        WaterRank = new int[GROUND_COUNT];

        for (int i = 0; i < GROUND_COUNT; i++)
        {
            WaterRank[i] = int.Parse(grid[i + 3, row]);
        }
    }
}
