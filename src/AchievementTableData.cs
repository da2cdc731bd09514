/*
 * Fills one achievement record from a row of a parsed string grid: column 0 is the id, columns 1
 * to 4 hold the name and three integer ids, and columns 5 to 9 hold the targets.
 */
using UnityEngine;
using GameDefine;

public class AchievementTableData : baseTable {

    public AchievementTableData() { }

    public string Name { get; private set; }
    public int Icon { get; private set; }
    public int Title { get; private set; }
    public int Content { get; private set; }
    public int[] Target { get; private set; }


    public override void loadTable(string[,] grid, int row)
    {
        id = System.Int32.Parse(grid[0, row]);
        Name = grid[1, row];
        Icon = System.Int32.Parse(grid[2, row]);
        Title = System.Int32.Parse(grid[3, row]);
        Content = System.Int32.Parse(grid[4, row]);
        // Exactly five targets are read, and a blank or non-numeric cell in columns 5 to 9 makes
        // Int32.Parse throw.
        Target = new int[5];
        for (int i = 0; i < 5; i++)
        {
            Target[i] = System.Int32.Parse(grid[i + 5, row]);
        }
    }
}
