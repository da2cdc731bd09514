/*
 * Parses one recycle row into the target item id, material count and material id from columns 1, 3
 * and 4; column 2 is not read.
 */
using UnityEngine;

public class RecycleData : baseTable {
    public RecycleData() { }

    public int TargetItemID { get; private set; }
    public int MaterialCount { get; private set; }
    public int MaterialID { get; private set; }

    public override void loadTable(string[,] grid, int row)
    {
        id = System.Int32.Parse(grid[0, row]);
        TargetItemID = System.Int32.Parse(grid[1, row]);
        MaterialCount = System.Int32.Parse(grid[3, row]);
        MaterialID = System.Int32.Parse(grid[4, row]);
    }
}
