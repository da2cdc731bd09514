/*
 * Parses one item definition row into its name id, function type, image, intro, parameter and
 * prefab names, and an optional lasting time.
 */
using UnityEngine;
using GameDefine;
using System;

public class ItemTableData : baseTable {

    #region 屬性
    public int NameID { get; private set; }

    public ItemFunctionType FunctionType { get; private set; }

    public string ImageName { get; private set; }

    public string IntroID { get; private set; }

    public string param1 { get; private set; }

    public string PrefabName { get; private set; }

    public int LastingTime { get; private set; }

    #endregion

    #region 還有啥要怎麼load進table的
    public override void loadTable(string[,] grid, int row)
    {
        id = System.Int32.Parse(grid[0, row]);
        NameID = System.Int32.Parse(grid[2, row]);

        string typeStr = grid[3, row];
        // A type string that matches no enum name is logged rather than thrown, so FunctionType
        // keeps its previous or default value and the rest of the row still loads.
        try
        {
            FunctionType = (ItemFunctionType)Enum.Parse(typeof(ItemFunctionType), typeStr);
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }
        ImageName = grid[4, row];
        IntroID = (grid[5, row]);
        param1 = (grid[6, row]);
        PrefabName = (grid[7, row]);
        // LastingTime stays 0 when column 8 is null or empty.
        if (grid[8, row] != null && grid[8, row] != string.Empty)
        {
            LastingTime = int.Parse(grid[8, row]);
        }
    }
    #endregion
}
