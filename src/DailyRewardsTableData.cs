/*
 * Parses one daily-reward row into four integers from columns 0 to 3 in order: the id, the item
 * id, its quantity and the bigDay value.
 */
using UnityEngine;

public class DailyRewardsTableData : baseTable {

    public DailyRewardsTableData() { }

    public int itemID { get; private set; }
    public int quantity { get; private set; }
    public int bigDay { get; private set; }

    public override void loadTable(string[,] grid, int row)
    {
        id = System.Int32.Parse(grid[0, row]);
        itemID = System.Int32.Parse(grid[1, row]);
        quantity = System.Int32.Parse(grid[2, row]);
        bigDay = System.Int32.Parse(grid[3, row]);
    }
}
