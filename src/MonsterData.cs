using UnityEngine;
using ProtoBuf;

/// <summary>
/// One creature on a tile. Its table row and parent tile are not saved; SetDataFromRecord links them
/// again. A dead creature stays on its tile as a corpse until MonsterDyingTicks have passed.
/// </summary>
[ProtoContract]
public class MonsterData
{
    [ProtoMember(1)] public int _MonsterID;
    [ProtoMember(2)] public int _AreaTag;
    [ProtoMember(3)] public int _ViewIndex;
    [ProtoMember(4)] public bool _IsDead;
    [ProtoMember(5)] public int _DeadTicks;

    public MonsterTableData _MonsterTableData;
    public TileGround _Parent;

    /// <summary>
    /// A new creature of that table row for the tile; the caller adds it to the tile's list.
    /// </summary>
    public static MonsterData CreateWithID(int id, TileGround tile)
    {
        MonsterData data = new MonsterData();
        data._MonsterID = id;
        data.SetDataFromRecord(tile);
        return data;
    }

    public void SetDataFromRecord(TileGround tile)
    {
        _Parent = tile;
        _AreaTag = tile._AreaTag;
        _MonsterTableData = Singleton<TableManager>.Instance.GetMonsterTableByID(_MonsterID);
    }

    public void Die()
    {
        if (_IsDead)
            return;
        _IsDead = true;
        _DeadTicks = 0;
        Singleton<MonsterViewManager>.Instance.SetMonsterViewDirty();
    }
}
