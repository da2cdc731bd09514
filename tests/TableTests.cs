using UnityEngine;
using Xunit;

public class TableTests
{
    [Fact]
    public void TableManagerLoadsEveryTableWhenEnabled()
    {
        PlayerLoop.Reset();
        var go = new GameObject("TableManager");
        go.SetActive(false);
        var tables = go.AddComponent<TableManager>();
        tables.MonsterCSVFile = Resources.Load<TextAsset>("Tables/Monster");
        tables.GroundTableCSVFile = Resources.Load<TextAsset>("Tables/Ground");
        tables.GroundInfoTableCSVFile = Resources.Load<TextAsset>("Tables/GroundInfo");
        tables.WaterRankTableCSVFile = Resources.Load<TextAsset>("Tables/WaterRank");
        tables.LocalizationTextCSVFile = Resources.Load<TextAsset>("Tables/Localization");
        tables.AchievementTextCSVFile = Resources.Load<TextAsset>("Tables/Achievement");
        tables.ItemTableCSVFile = Resources.Load<TextAsset>("Tables/Item");
        tables.ProbabilityCSVFile = Resources.Load<TextAsset>("Tables/Probability");
        tables.RecycleCSVFile = Resources.Load<TextAsset>("Tables/Recycle");
        tables.DEArticleCSVFile = Resources.Load<TextAsset>("Tables/DEArticle");
        tables.CombineWaterDataCSVFile = Resources.Load<TextAsset>("Tables/CombineWaterRank");
        tables.CombineGroundTableCSVFile = Resources.Load<TextAsset>("Tables/CombineGround");
        tables.DailyRewardsCSVFile = Resources.Load<TextAsset>("Tables/DailyRewards");
        tables.CombinationTableCSVFile = Resources.Load<TextAsset>("Tables/Combination");
        Assert.Null(tables._MonsterTable);

        go.SetActive(true);

        Assert.Equal(17, tables.GetMonsterTableByID(49).HeightUpperBound);
        Assert.True(tables.GetMonsterTableByID(1).GroundCondition[(int)GroundType.EGT_Seaside_2]);
        Assert.Equal(GroundType.EGT_Grassland_1, tables.GetGroundTableByID(3).GroundOfWaterRank[1]);
        Assert.Equal(1000, tables.GetWaterRankTableByID(5).MinWater);
        Assert.Equal(ItemFunctionType.Meteor, tables._ItemTable[1].FunctionType);
        Assert.Equal(3, tables._ItemTable[2004].LastingTime);
        Assert.Equal("Nicht genug Diamanten.", tables._LocalizationTextTable[2029].textDic[SystemLanguage.German]);
        Assert.Equal(4, tables._ProbabilityTable[3].probabilityList.Count);
        Assert.NotEqual(0, tables._DailyRewardsTable[7].bigDay);
        Assert.Equal(5, tables.GetAchievementTableByID((int)AchievementCounter.Stylist).Target.Length);
        Assert.Equal(GroundType.EGT_Oasis_1, tables.GetCombineGroundTableByID(1).type);
        Assert.Equal("der", tables._DeArticleFormatTable[1].DeDictionary["Maskulinum"]);
        Assert.Equal(1, tables._CombinationTable[1].Product.id);
        Assert.Equal(5, tables.GetRecycleTableByID(1).MaterialCount);
    }

    [Fact]
    public void CsvGridReadsQuotedCellsAndNullPastTheEndOfARow()
    {
        var grid = CSVReader<RecycleData>.SplitCsvGrid("id,a,b\r\n1,\"x, \"\"y\"\"\",2\n\n3\n");

        Assert.Equal("x, \"y\"", grid[1, 1]);
        Assert.Equal("2", grid[2, 1]);
        Assert.Equal("3", grid[0, 2]);
        Assert.Null(grid[1, 2]);
        Assert.Null(grid[3, 1]);
        Assert.Equal(3, grid.GetLength(1));
    }

    [Fact]
    public void ReaderSkipsTheHeaderAndRowsWithoutAFirstCell()
    {
        var table = new CSVReader<DailyRewardsTableData>().loadTable(new TextAsset("day,item,qty,big\n1,6,10,0\n,9,9,9\n2,5,1,1\n2,5,3,0\n"));

        Assert.Equal(new[] { 1, 2 }, table.Keys);
        Assert.Equal(3, table[2].quantity);
    }
}
