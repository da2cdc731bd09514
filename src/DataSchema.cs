/*
 * Defines two data holders: PlayerItem, a plain id and quantity pair, and DecorationItem, a placed
 * decoration whose fields protobuf-net serializes under fixed member numbers.
 */
using UnityEngine;
using System;
using ProtoBuf;

public class PlayerItem
{
    public int id;
    public int quantity;

    public PlayerItem(int id, int quantity)
    {
        this.id = id;
        this.quantity = quantity;
    }
}

/// <summary>
/// The ProtoMember numbers identify the fields in the stored data, so changing an existing number
/// breaks reading data already saved.
/// </summary>
[ProtoContract]
public class DecorationItem
{
    [ProtoMember(1)]
    public int ItemID;
    [ProtoMember(2)]
    public CustomVector3 Coordinate;
    [ProtoMember(3)]
    public TimeSpan LastTime;
    [ProtoMember(4)]
    public DateTime CreateTime;
    [ProtoMember(5)]
    public bool IsTimeLimit;
	[ProtoMember(6)]
	public int XCoordinate;
	[ProtoMember(7)]
	public int YCoordinate;

	public DecorationItem() { }

    /// <summary>
    /// The defaults give a zero TimeSpan and DateTime.MinValue; XCoordinate and YCoordinate are
    /// left at zero here.
    /// </summary>
    public DecorationItem(int itemID, CustomVector3 coordinate, bool isTimeLimit, TimeSpan lastTime = new TimeSpan(), DateTime createTime = new DateTime())
    {
        ItemID = itemID;
        Coordinate = coordinate;
        LastTime = lastTime;
        CreateTime = createTime;
        IsTimeLimit = isTimeLimit;
    }
}
