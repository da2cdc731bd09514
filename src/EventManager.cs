using System;
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;

/// <summary>
/// The island's events (saved with the player). A ship comes every ShipInterval ticks while events
/// are enabled; its offer waits in _EventDataCache until the player answers. Accepted offers become
/// events of _EventDataList, which count down their _Ticks (0: no end) and end as expired.
/// </summary>
[ProtoContract]
public class EventManager
{
    public const int ShipInterval = 4800;
    public const int TicksPerDay = 57600;
    public const int HotelStayTicks = 3 * TicksPerDay;
    public const int VisitTicks = TicksPerDay;
    public const int SuperGoodShipEvery = 5;

    // Where a tour group goes; UIShipEventLayout names each place.
    static readonly int[,] TourGroupDestinations = { { 4, 1 }, { 9, 4 }, { 8, 7 }, { 12, 7 }, { 12, 4 }, { 17, 3 }, { 17, 7 } };

    [ProtoMember(1)] public List<EventData> _EventDataList = new List<EventData>();
    [ProtoMember(2)] public EventData _EventDataCache;
    [ProtoMember(3)] public ShipEventType _CurrentShip;
    [ProtoMember(4, IsRequired = true)] public bool isEventEnable = true;
    [ProtoMember(5, IsRequired = true)] public int _NextShipTicks = ShipInterval;
    [ProtoMember(6)] public int _GoodShipCount;
    [ProtoMember(7)] public int _HotelDiamond;
    [ProtoMember(8)] public int _HotelTicks;

    public void UpdateEvent(int ticks)
    {
        // The hotel pays for each full day its guests stay, the last one too: the ticks of the stay
        // that this update covers count before the hotel can leave. The buy-back price follows what it paid.
        EventData hotel = GetEventData(IslandEventType.Hotel);
        if (hotel != null)
        {
            _HotelTicks += Mathf.Min(ticks, hotel._Ticks);
            while (_HotelTicks >= TicksPerDay)
            {
                _HotelTicks -= TicksPerDay;
                _HotelDiamond += Singleton<GlobalDefine>.Instance.DiamondPerDayByHotel;
                hotel.Parameter += Singleton<GlobalDefine>.Instance.DiamondPerDayByHotel;
            }
        }

        foreach (EventData data in _EventDataList)
        {
            if (data._Expired || data._Ticks <= 0)
                continue;
            data._Ticks -= ticks;
            if (data._Ticks <= 0)
                data._Expired = true;
        }

        // The ape's event lasts while an ape lives on the island.
        EventData ape = GetEventData(IslandEventType.Ape);
        if (ape != null && Singleton<Player>.Instance.GetMonsterCount((int)SolriRo.MonsterId.Ape) == 0)
            ape._Expired = true;

        RemoveExpired();

        if (isEventEnable && _CurrentShip == ShipEventType.None)
        {
            _NextShipTicks -= ticks;
            if (_NextShipTicks <= 0)
                NewShip(ShipEventType.None);
        }
    }

    /// <summary>
    /// Expired events leave the list, and the tile effects they held are removed.
    /// </summary>
    void RemoveExpired()
    {
        foreach (EventData data in _EventDataList)
        {
            if (!data._Expired)
                continue;
            TileGround tile = Singleton<Player>.Instance.GetTileByCoordinate(data.Coordinate_x, data.Coordinate_y);
            if (data._Type == IslandEventType.Hotel && tile != null)
            {
                tile.RemoveEffect(TileGroundEffectType.Hotel);
                _HotelTicks = 0;
            }
            if (data._Type == IslandEventType.Ape && tile != null)
            {
                tile.RemoveEffect(TileGroundEffectType.Ape);
                foreach (TileGround near in tile.GetNearGrounds())
                    near.RemoveEffect(TileGroundEffectType.Ape);
            }
            if (data._Type == IslandEventType.NatureReserve && tile != null)
                tile.RemoveEffect(TileGroundEffectType.Reserve);
        }
        if (_EventDataList.RemoveAll(data => data._Expired) > 0)
            Singleton<EventViewManager>.Instance.isEventViewDirty = true;
    }

    /// <summary>
    /// A ship comes with its offer: the one asked for, or one drawn from those the island can take.
    /// False when the island cannot take that ship now.
    /// </summary>
    public bool NewShip(ShipEventType wanted)
    {
        List<ShipEventType> ships = new List<ShipEventType>();
        Dictionary<ShipEventType, EventData> offers = new Dictionary<ShipEventType, EventData>();
        foreach (ShipEventType type in new[] { ShipEventType.Ape, ShipEventType.Hotel, ShipEventType.MonsterHunter, ShipEventType.TourGroup, ShipEventType.GoodShip, ShipEventType.Gardener })
        {
            if (wanted != ShipEventType.None && wanted != type)
                continue;
            EventData offer = Offer(type);
            if (offer != null)
            {
                ships.Add(type);
                offers[type] = offer;
            }
        }
        if (ships.Count == 0)
        {
            _NextShipTicks = ShipInterval;
            return false;
        }
        _CurrentShip = ships[UnityEngine.Random.Range(0, ships.Count)];
        _EventDataCache = offers[_CurrentShip];
        Singleton<EventViewManager>.Instance.isEventViewDirty = true;
        return true;
    }

    EventData Offer(ShipEventType type)
    {
        Player player = Singleton<Player>.Instance;
        EventData offer = new EventData();
        offer._Type = (IslandEventType)Enum.Parse(typeof(IslandEventType), type == ShipEventType.GoodShip ? "None" : type.ToString());
        List<TileGround> tiles = GlobalDefine.ShuffleList(new List<TileGround>(player.GetAllTileGround()));
        switch (type)
        {
            case ShipEventType.Ape:
                if (HasEvent(IslandEventType.Ape))
                    return null;
                MonsterTableData ape = Singleton<TableManager>.Instance.GetMonsterTableByID((int)SolriRo.MonsterId.Ape);
                TileGround home = tiles.Find(tile => tile.GetMonsterBornList(false).Contains(ape.id));
                if (home == null)
                    return null;
                SetTile(offer, home);
                break;
            case ShipEventType.Hotel:
                TileGround land = tiles.Find(tile => tile._TileGroundData._Effects.Count == 0 && tile.GetMonsterData().Count == 0 && !tile._TileGroundData.IsCombineGround
                    && tile._TileGroundData._CurrentGroundType != GroundType.EGT_River);
                if (land == null)
                    return null;
                SetTile(offer, land);
                break;
            case ShipEventType.MonsterHunter:
                List<MonsterData> living = player.GetAllMonsterData();
                if (living.Count == 0 || HasEvent(IslandEventType.MonsterHunter))
                    return null;
                offer.Parameter = living[UnityEngine.Random.Range(0, living.Count)]._MonsterID;
                break;
            case ShipEventType.TourGroup:
                int place = UnityEngine.Random.Range(0, TourGroupDestinations.GetLength(0));
                if (player.GetTileByCoordinate(TourGroupDestinations[place, 0], TourGroupDestinations[place, 1]) == null)
                    return null;
                offer.Coordinate_x = TourGroupDestinations[place, 0];
                offer.Coordinate_y = TourGroupDestinations[place, 1];
                break;
            case ShipEventType.Gardener:
                if (!tiles.Exists(tile => tile.GetCombineList().Count > 0))
                    return null;
                break;
        }
        return offer;
    }

    static void SetTile(EventData data, TileGround tile)
    {
        data.Coordinate_x = tile._CoorX;
        data.Coordinate_y = tile._CoorY;
    }

    /// <summary>
    /// The ship comes at the next update.
    /// </summary>
    public void ResetCountdwon()
    {
        _NextShipTicks = 0;
    }

    /// <summary>
    /// The player answered the ship: it leaves, and the next one is an interval away.
    /// </summary>
    public void ResetOnAnswer()
    {
        _EventDataCache = null;
        _CurrentShip = ShipEventType.None;
        _NextShipTicks = ShipInterval;
        Singleton<EventViewManager>.Instance.isEventViewDirty = true;
    }

    /// <summary>
    /// Every fifth good ship brings the larger energy.
    /// </summary>
    public bool isSuperGoodShipReady()
    {
        return (_GoodShipCount + 1) % SuperGoodShipEvery == 0;
    }

    /// <summary>
    /// The running event of that type, or null.
    /// </summary>
    public EventData GetEventData(IslandEventType type)
    {
        return _EventDataList.Find(data => data._Type == type && !data._Expired);
    }

    public bool HasEvent(IslandEventType type)
    {
        return GetEventData(type) != null;
    }

    public int CurrentHotelDiamond()
    {
        return _HotelDiamond;
    }

    /// <summary>
    /// Collects the hotel's diamonds for the player.
    /// </summary>
    public int GetHotelDiamond()
    {
        int diamond = _HotelDiamond;
        _HotelDiamond = 0;
        Singleton<Player>.Instance.gainGameCoin(diamond);
        return diamond;
    }
}
