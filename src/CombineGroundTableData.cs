/*
 * Reads one row into a ground type from column 2 and 25 integers from columns 3 through 27; column
 * 1 is not read.
 */
using UnityEngine;

public class CombineGroundTableData : baseTable
{
    const int GROUND_COUNT = 25;

    public GroundType type;

    public int[] grounds { get; private set; }

    public override void loadTable(string[,] grid, int row)
    {
        id = int.Parse(grid[0, row]);
        type = (GroundType)int.Parse(grid[2, row]);

        grounds = new int[GROUND_COUNT];

        for (int i = 0; i < GROUND_COUNT; i++)
        {
            grounds[i] = int.Parse(grid[i+3, row]);
        }
    }

}
