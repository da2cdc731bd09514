using System;
using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// One saved game: the player, every tile, the island's events, the field guide and the timeline.
/// </summary>
[ProtoContract]
public class SaveData
{
    [ProtoMember(1)] public PlayerData playerData;
    [ProtoMember(2)] public List<TileGroundData> tileGroundDatas = new List<TileGroundData>();
    [ProtoMember(3)] public EventManager eventManager;
    [ProtoMember(4)] public Dictionary<int, MonsterIllustrationData> monsterIllustration = new Dictionary<int, MonsterIllustrationData>();
    [ProtoMember(5)] public Dictionary<DateTime, TimeLineData> timeLine = new Dictionary<DateTime, TimeLineData>();
}
