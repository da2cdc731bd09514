/*
 * Serialized record of one island event. The ProtoMember numbers are the stored field identities.
 */
using ProtoBuf;

[ProtoContract]
public class EventData
{
    [ProtoMember(10)]
    public bool _Expired;

    [ProtoMember(20)]
    public int _Ticks;

    [ProtoMember(30)]
    public IslandEventType _Type;

    [ProtoMember(40)]
    public int Coordinate_x;
    [ProtoMember(41)]
    public int Coordinate_y;

    [ProtoMember(50)]
    public int Parameter;
}
