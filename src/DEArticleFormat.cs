/*
 * Holds one German article-ending row: column 1 gives the id, and columns 2 to 5 give the forms
 * for masculine, feminine, neuter and proper nouns, keyed by those names.
 */
using UnityEngine;
using System.Collections.Generic;

//德文文章語尾變化
public class DEArticleFormat : baseTable
{
    public Dictionary<string, string> DeDictionary = new Dictionary<string, string>();

    public override void loadTable(string[,] grid, int row)
    {
        // A null column 0 leaves the row unloaded, even though the id itself comes from column 1.
        if (grid[0, row] != null)
        {
            id = System.Int32.Parse(grid[1, row]);
            DeDictionary.Add("Maskulinum", grid[2, row]);
            DeDictionary.Add("Femininum", grid[3, row]);
            DeDictionary.Add("Neutrum", grid[4, row]);
            DeDictionary.Add("ProperNoun", grid[5, row]);

        }
    }
}
