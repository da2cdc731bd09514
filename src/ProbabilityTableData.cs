/*
 * Parses a row of item drop probabilities. After the id in column 0 come triples of item id, low
 * bound and high bound, read left to right.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProbabilityTableData : baseTable {

    public ProbabilityTableData()
    {
        probabilityList = new List<ItemProbability>();
    }

    public List<ItemProbability> probabilityList;

    public override void loadTable(string[,] grid, int row)
    {
        id = System.Int32.Parse(grid[0, row]);
        
        int index = 1;
        // Reading stops at the first null or "-1" id cell. For example, triples start at columns
        // 1, 4 and 7, and a -1 in column 10 ends the loop. A row with no terminator runs past the
        // last column and throws.
        while (true)
        {
            if(grid[index,row] == null || grid[index,row] == "-1")
            {
                break;
            }

            int itemId = int.Parse(grid[index, row]);

            int low = int.Parse(grid[index + 1, row]);

            int high = int.Parse(grid[index + 2, row]);

            index += 3;

            ItemProbability item = new ItemProbability(itemId, low, high);

            probabilityList.Add(item);
        }
    }
}
