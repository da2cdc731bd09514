using UnityEngine;
using System;

/// <summary>
/// One creature: the food it eats, the heights it lives at, the grounds it lives on and its skins.
/// </summary>
public class MonsterTableData : baseTable
{
    public string Name { get; private set; }
    public int Food { get; private set; }
    public int HeightLowerBound { get; private set; }
    public int HeightUpperBound { get; private set; }
    public int SpecialCondition { get; private set; }

    /// <summary>
    /// Indexed by (int)GroundType: true where the creature can live.
    /// </summary>
    public bool[] GroundCondition { get; private set; }

    /// <summary>
    /// One entry per skin; MonsterData._ViewIndex n reads entry n-1, and 1 marks a stylist's skin.
    /// </summary>
    public int[] SkinCondition { get; private set; }

    public override void loadTable(string[,] grid, int row)
    {
        id = int.Parse(grid[0, row]);
        Name = grid[1, row];
        Food = int.Parse(grid[2, row]);
        HeightLowerBound = int.Parse(grid[3, row]);
        HeightUpperBound = int.Parse(grid[4, row]);
        SpecialCondition = int.Parse(grid[5, row]);

        // Column 6 lists the ground type numbers, column 7 the skins, each separated by ';'.
        GroundCondition = new bool[Enum.GetValues(typeof(GroundType)).Length];
        foreach (string ground in Split(grid[6, row]))
        {
            GroundCondition[int.Parse(ground)] = true;
        }
        string[] skins = Split(grid[7, row]);
        SkinCondition = new int[skins.Length];
        for (int i = 0; i < skins.Length; i++)
        {
            SkinCondition[i] = int.Parse(skins[i]);
        }
    }

    static string[] Split(string cell)
    {
        return (cell ?? string.Empty).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
    }
}
