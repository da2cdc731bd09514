using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Reads a CSV table into rows keyed by id. The first row is the header; rows whose first cell is
/// empty are skipped, and a later row with the same id replaces the earlier one.
/// </summary>
public class CSVReader<T> where T : baseTable, new()
{
    public Dictionary<int, T> loadTable(TextAsset csvFile)
    {
        Dictionary<int, T> table = new Dictionary<int, T>();
        string[,] grid = SplitCsvGrid(csvFile.text);

        for (int row = 1; row < grid.GetLength(1); row++)
        {
            if (string.IsNullOrEmpty(grid[0, row]))
            {
                continue;
            }
            T data = new T();
            data.loadTable(grid, row);
            table[data.id] = data;
        }
        return table;
    }

    /// <summary>
    /// Splits CSV text into grid[column, row]. Quoted cells may hold commas, line breaks and doubled
    /// quotes; lines end with LF or CRLF. The grid is one column wider than the longest row, so every
    /// cell past the end of a row reads null.
    /// </summary>
    public static string[,] SplitCsvGrid(string text)
    {
        List<List<string>> rows = new List<List<string>>();
        List<string> cells = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool quoted = false;
        bool lineHasContent = false;

        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (quoted)
            {
                if (c == '"' && i + 1 < text.Length && text[i + 1] == '"')
                {
                    cell.Append('"');
                    i++;
                }
                else if (c == '"')
                {
                    quoted = false;
                }
                else
                {
                    cell.Append(c);
                }
            }
            else if (c == '"')
            {
                quoted = true;
                lineHasContent = true;
            }
            else if (c == ',')
            {
                cells.Add(cell.ToString());
                cell.Clear();
                lineHasContent = true;
            }
            else if (c == '\n' || c == '\r')
            {
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                {
                    i++;
                }
                if (lineHasContent || cell.Length > 0)
                {
                    cells.Add(cell.ToString());
                    rows.Add(cells);
                }
                cells = new List<string>();
                cell.Clear();
                lineHasContent = false;
            }
            else if (c != '\uFEFF')
            {
                cell.Append(c);
                lineHasContent = true;
            }
        }
        if (lineHasContent || cell.Length > 0)
        {
            cells.Add(cell.ToString());
            rows.Add(cells);
        }

        int width = 0;
        foreach (List<string> r in rows)
        {
            width = Mathf.Max(width, r.Count);
        }

        string[,] grid = new string[width + 1, rows.Count];
        for (int row = 0; row < rows.Count; row++)
        {
            for (int column = 0; column < rows[row].Count; column++)
            {
                grid[column, row] = rows[row][column];
            }
        }
        return grid;
    }
}
