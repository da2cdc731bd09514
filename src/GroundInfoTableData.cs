using UnityEngine;

/// <summary>
/// One ground type (id = (int)GroundType): the food it gives its creatures and the water it loses in
/// each consume interval.
/// </summary>
public class GroundInfoTableData : baseTable
{
    public string Name { get; private set; }
    public int Food { get; private set; }
    public int WaterConsume { get; private set; }

    public override void loadTable(string[,] grid, int row)
    {
        id = int.Parse(grid[0, row]);
        Name = grid[1, row];
        Food = int.Parse(grid[2, row]);
        WaterConsume = int.Parse(grid[3, row]);
    }
}
