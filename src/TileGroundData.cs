using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;

/// <summary>
/// What is saved of one tile: its ground, water, food, toxic, creatures, effects and the combined
/// ground it belongs to. _Effects maps an effect to the ticks it has left (0: until removed).
/// </summary>
[ProtoContract]
public class TileGroundData
{
    [ProtoMember(1)] public int _AreaTag;
    [ProtoMember(2)] public GroundType _CurrentGroundType;
    [ProtoMember(3)] public int _Water;
    [ProtoMember(4)] public int _Food;
    [ProtoMember(5)] public int _Toxic;
    [ProtoMember(6)] public int _ToxicTicks;
    [ProtoMember(7)] public List<MonsterData> _monsters = new List<MonsterData>();
    [ProtoMember(8)] public Dictionary<TileGroundEffectType, int> _Effects = new Dictionary<TileGroundEffectType, int>();
    [ProtoMember(9)] public bool IsCombineGround;
    [ProtoMember(10)] public bool IsCombineCenter;
    [ProtoMember(11)] public int CombineCenter_coorX;
    [ProtoMember(12)] public int CombineCenter_coorY;
}
