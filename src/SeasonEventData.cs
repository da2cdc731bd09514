using System;
using ProtoBuf;

/// <summary>
/// What the seasonal events keep: the Christmas packs bought, Santa's last gift and the snowmen
/// revived.
/// </summary>
[ProtoContract]
public class SeasonEventData
{
    [ProtoMember(1)] public bool IsXmasPack1Purchase;
    [ProtoMember(2)] public bool IsXmasPack2Purchase;
    [ProtoMember(3)] public DateTime LastGiftTime;
    [ProtoMember(4)] public int snowmanReviveCount;
}
