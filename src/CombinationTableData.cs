/*
 * Parses one combination recipe row: the product item id and count sit in columns 2 and 3,
 * followed by up to eight ingredient pairs in columns 4 through 19.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombinationTableData : baseTable
{
    public CombinationTableData()
    {
    }

    public List<PlayerItem> CombinationList { get; private set; }
    public PlayerItem Product { get; private set; }

    public override void loadTable(string[,] grid, int row)
    {
        CombinationList = new List<PlayerItem>();

        id = System.Int32.Parse(grid[0, row]);
        Product = new PlayerItem(int.Parse(grid[2, row]), int.Parse(grid[3, row]));
        for (int i = 4; i < 20; i += 2)
        {
            // A null or empty id cell skips that pair, so filled slots need not be contiguous, but
            // the count cell beside a filled id must parse.
            if (grid[i, row] != null && grid[i, row] != string.Empty)
            {
                CombinationList.Add(new PlayerItem(int.Parse(grid[i, row]), int.Parse(grid[i + 1, row])));
            }
        }
    }
}
