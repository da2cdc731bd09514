using UnityEngine;

/// <summary>
/// One row of a data table; the reader keys the rows by id.
/// </summary>
public abstract class baseTable
{
    public int id;

    /// <summary>
    /// Reads this row from grid[column, row]; a cell past the end of the row is null.
    /// </summary>
    public abstract void loadTable(string[,] grid, int row);
}
