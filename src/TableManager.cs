/******************************************************
 * 所有表格讀取程式
 * 
 * 
 ***************/
using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;

/// <summary>
/// Holds the game data tables, each parsed from a CSV asset into a dictionary keyed by int id, with
/// id lookups and row counts for some of them.
/// </summary>
public class TableManager : Singleton<TableManager>
{
    
    /// <summary>
    /// CSV assets assigned in the Inspector. OnEnable parses each into the dictionary at the same
    /// position in the list below; AchievementTextCSVFile feeds _AchievementTable.
    /// </summary>
    public TextAsset MonsterCSVFile;
    public TextAsset GroundTableCSVFile;
    public TextAsset GroundInfoTableCSVFile;
    public TextAsset WaterRankTableCSVFile;
    public TextAsset LocalizationTextCSVFile;
    public TextAsset AchievementTextCSVFile;
    public TextAsset ItemTableCSVFile;
    public TextAsset ProbabilityCSVFile;
    public TextAsset RecycleCSVFile;
    public TextAsset DEArticleCSVFile;
    public TextAsset CombineWaterDataCSVFile;
    public TextAsset CombineGroundTableCSVFile;
    public TextAsset DailyRewardsCSVFile;
    public TextAsset CombinationTableCSVFile;

    /// <summary>
    /// Null until OnEnable runs. Tables without a ByID getter here, such as _LocalizationTextTable,
    /// _ProbabilityTable or _CombinationTable, are read straight through these public fields.
    /// </summary>
    public Dictionary<int, MonsterTableData> _MonsterTable;
    public Dictionary<int, GroundTableData> _GroundTable;
    public Dictionary<int, GroundInfoTableData> _GroundInfoTable;
    public Dictionary<int, WaterRankData> _WaterRankTable;
    /// <summary>
    /// Read by row id and then by language, as UISetting and SnapShotEffect do.
    /// </summary>
    public Dictionary<int, LocalizationText> _LocalizationTextTable;
    public Dictionary<int, AchievementTableData> _AchievementTable;
    public Dictionary<int, ItemTableData> _ItemTable;
    public Dictionary<int, ProbabilityTableData> _ProbabilityTable;
    public Dictionary<int, RecycleData> _RecycleTable;
    public Dictionary<int, DEArticleFormat> _DeArticleFormatTable;
    public Dictionary<int, CombineWaterRankData> _CombineWaterRankTable;  
    public Dictionary<int, CombineGroundTableData> _CombineGroundTable;
    public Dictionary<int, DailyRewardsTableData> _DailyRewardsTable;
    public Dictionary<int, CombinationTableData> _CombinationTable;


    /// <summary>
    /// Runs each time the component is enabled. Disabling and re-enabling it parses every CSV again
    /// and replaces all fourteen dictionaries with new instances. Any code that reads a table must
    /// run after this has happened.
    /// </summary>
    void OnEnable()
    {
        // Each table gets its own CSVReader typed to its row class; loadTable returns the id-keyed
        // dictionary that is stored.
        CSVReader<MonsterTableData> MonsterReader = new CSVReader<MonsterTableData>();
        _MonsterTable = MonsterReader.loadTable(MonsterCSVFile);

		CSVReader<GroundTableData> GroundReader = new CSVReader<GroundTableData>();
		_GroundTable = GroundReader.loadTable(GroundTableCSVFile);

        CSVReader<GroundInfoTableData> GroundInfoReader = new CSVReader<GroundInfoTableData>();
        _GroundInfoTable = GroundInfoReader.loadTable(GroundInfoTableCSVFile);

        CSVReader<WaterRankData> WaterRankReader = new CSVReader<WaterRankData>();
        _WaterRankTable = WaterRankReader.loadTable(WaterRankTableCSVFile);

        CSVReader<LocalizationText> LocalizationTextReader = new CSVReader<LocalizationText>();
        _LocalizationTextTable = LocalizationTextReader.loadTable(LocalizationTextCSVFile);

        CSVReader<AchievementTableData> AchievementReader = new CSVReader<AchievementTableData>();
        _AchievementTable = AchievementReader.loadTable(AchievementTextCSVFile);

        CSVReader<ItemTableData> ItemReader = new CSVReader<ItemTableData>();
        _ItemTable = ItemReader.loadTable(ItemTableCSVFile);

        CSVReader<ProbabilityTableData> ProbablilityReader = new CSVReader<ProbabilityTableData>();
        _ProbabilityTable = ProbablilityReader.loadTable(ProbabilityCSVFile);

        CSVReader<RecycleData> RecycleReader = new CSVReader<RecycleData>();
        _RecycleTable = RecycleReader.loadTable(RecycleCSVFile);

        CSVReader<DEArticleFormat> DEArticleFormatReader = new CSVReader<DEArticleFormat>();
        _DeArticleFormatTable = DEArticleFormatReader.loadTable(DEArticleCSVFile);

        CSVReader<CombineWaterRankData> CombineWaterRankReader = new CSVReader<CombineWaterRankData>();
        _CombineWaterRankTable = CombineWaterRankReader.loadTable(CombineWaterDataCSVFile);

        CSVReader<CombineGroundTableData> CombineGroundTableReader = new CSVReader<CombineGroundTableData>();
        _CombineGroundTable = CombineGroundTableReader.loadTable(CombineGroundTableCSVFile);

        CSVReader<DailyRewardsTableData> DailyRewardsTableReader = new CSVReader<DailyRewardsTableData>();
        _DailyRewardsTable = DailyRewardsTableReader.loadTable(DailyRewardsCSVFile);

        CSVReader<CombinationTableData> CombinationTableReader = new CSVReader<CombinationTableData>();
        _CombinationTable = CombinationTableReader.loadTable(CombinationTableCSVFile);
    }

    // Update is called once per frame
    void Update()
	{

    }

    //MonsterTable method 
    public MonsterTableData GetMonsterTableByID(int ID)
    {
        // The Dictionary indexer throws KeyNotFoundException for an unknown id instead of
        // returning null. The same holds for every ByID getter in this class.
        return _MonsterTable[ID];
    }

    /// <summary>
    /// Counts rows, not the highest id. Ids 1 to 10 give 10, so looping from 0 to the size minus 1
    /// would miss id 10 and ask for id 0.
    /// </summary>
    public int GetMonsterTableSize()
    {
        return _MonsterTable.Count;
    }

    //GroundTable method
    public GroundTableData GetGroundTableByID(int ID)
    {
        return _GroundTable[ID];
    }

    public int GetGroundTableSize()
    {
        return _GroundTable.Count;
    }

    //GroundInfoTable method
    public GroundInfoTableData GetGroundInfoTableByID(int ID)
    {
        return _GroundInfoTable[ID];
    }

    public int GetGroundInfoTableSize()
    {
        return _GroundInfoTable.Count;
    }

    //WaterRankTable method
    public WaterRankData GetWaterRankTableByID(int ID)
    {
        // An id absent from the water rank CSV throws here rather than returning a default rank.
        return _WaterRankTable[ID];
    }

    public int GetWaterRankTableSize()
    {
        return _WaterRankTable.Count;
    }

    //CombineWaterRankTable method
    public CombineWaterRankData GetCombineWaterRankTableByID(int ID)
    {
        return _CombineWaterRankTable[ID];
    }

    public int GetCombineWaterRankTableSize()
    {
        return _CombineWaterRankTable.Count;
    }

    //CombineGroundTable method
    public CombineGroundTableData GetCombineGroundTableByID(int ID)
    {
        return _CombineGroundTable[ID];
    }

    public int GetCombineGroundTableSize()
    {
        return _CombineGroundTable.Count;
    }


    //AchievementTable
    public AchievementTableData GetAchievementTableByID(int ID)
    {
        // Achievement ids come from the CSV rows, so callers must use ids present in that file.
        return _AchievementTable[ID];
    }

    public int GetAchievementTableSize()
    {
        return _AchievementTable.Count;
    }

    /// <summary>
    /// The item table has only this size getter; its rows are read through _ItemTable.
    /// </summary>
    public int GetItemTableSize()
    {
        return _ItemTable.Count;
    }

    public RecycleData GetRecycleTableByID(int ID)
    {
        // Throws for an id the recycle CSV does not define.
        return _RecycleTable[ID];
    }

    public int GetRecycleTableSize()
    {
        // Zero when the recycle CSV parsed to no rows.
        return _RecycleTable.Count;
    }
}
