using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the events on the island: the waiting ship (tapping it opens its page), and the effects of
/// the map items. The ship pages' answers land here.
/// </summary>
public class EventViewManager : Singleton<EventViewManager>
{
    public bool isEventViewDirty = true;

    public GameObject ShipObject;
    public AudioSource ShipSound;
    public GameObject MeteorEffectPrefab;
    public GameObject CleanerEffectPrefab;
    public GameObject DNARecoverEffectPrefab;

    // A meteor's fire burns for an hour.
    const int MeteorFireTicks = 2400;

    public ShipEventType _CurrentEventShip
    {
        get { return Singleton<Player>.Instance._EventManager._CurrentShip; }
    }

    EventManager Events
    {
        get { return Singleton<Player>.Instance._EventManager; }
    }

    void Update()
    {
        if (isEventViewDirty)
        {
            isEventViewDirty = false;
            ShipObject.SetActive(_CurrentEventShip != ShipEventType.None);
        }
    }

    /// <summary>
    /// The waiting ship is tapped: its page opens.
    /// </summary>
    public void OnClickShip()
    {
        if (_CurrentEventShip == ShipEventType.None || Singleton<GameController>.Instance.CurrentGameState != GameState.EGS_Gameplay)
            return;
        UIShipEventLayout layout = Singleton<UIManager>.Instance.GetUIController<UIShipEventLayout>(UITAG.ShipEventLayout);
        layout.OpenUI();
        layout.RefreshPage();
    }

    public void UpdateSoundEnable()
    {
        ShipSound.mute = !Singleton<Player>.Instance._playerData.isSEOn;
    }

    TileGround CacheTile()
    {
        EventData data = Events._EventDataCache;
        return data == null ? null : Singleton<Player>.Instance.GetTileByCoordinate(data.Coordinate_x, data.Coordinate_y);
    }

    /// <summary>
    /// The ship's offer becomes a running event for that many ticks (0: no end).
    /// </summary>
    EventData Accept(int ticks)
    {
        EventData data = Events._EventDataCache;
        data._Ticks = ticks;
        Events._EventDataList.Add(data);
        return data;
    }

    void Answered(AnalyticsEventCategory category, string answer)
    {
        Singleton<AnalyticsManager>.Instance.LogEvent(category, "Ship" + _CurrentEventShip, answer, 0);
        Events.ResetOnAnswer();
        Singleton<Player>.Instance.SaveRecord();
    }

    /// <summary>
    /// The ape comes to live on its tile, which it marks with its neighbours.
    /// </summary>
    public void OnConfirmApe()
    {
        TileGround tile = CacheTile();
        if (tile != null && !tile.HasMonster((int)SolriRo.MonsterId.Ape))
        {
            MonsterData ape = MonsterData.CreateWithID((int)SolriRo.MonsterId.Ape, tile);
            ape._ViewIndex = tile.GetMonsterViewIndex(ape);
            tile._TileGroundData._monsters.Add(ape);
            tile.AddEffect(TileGroundEffectType.Ape);
            foreach (TileGround near in tile.GetNearGrounds())
                near.AddEffect(TileGroundEffectType.Ape);
            Accept(0);
            Singleton<Player>.Instance._playerData.missionData.ApeCondition = true;
            Singleton<TimeLineManager>.Instance.add(DateTime.Now, TimeLineEvent.ApeEvent, tile._AreaTag.ToString());
            Singleton<MonsterViewManager>.Instance.SetMonsterViewDirty();
        }
        Answered(AnalyticsEventCategory.Event, "Confirm");
    }

    /// <summary>
    /// The hotel rents its tile for HotelStayTicks; the tile takes no rain or sun meanwhile.
    /// </summary>
    public void OnConfirmHotel()
    {
        TileGround tile = CacheTile();
        if (tile != null)
        {
            tile.AddEffect(TileGroundEffectType.Hotel);
            Accept(EventManager.HotelStayTicks);
            Singleton<Player>.Instance._playerData.missionData.HotelCondition = true;
            Singleton<TimeLineManager>.Instance.add(DateTime.Now, TimeLineEvent.HotelEvent, tile._AreaTag.ToString());
        }
        Answered(AnalyticsEventCategory.Event, "Confirm");
    }

    /// <summary>
    /// The hunters take every creature of the kind they came for and pay DiamondPerHunter.
    /// </summary>
    public void OnConfirmMonsterHunter()
    {
        EventData data = Accept(EventManager.VisitTicks);
        foreach (MonsterData monster in Singleton<Player>.Instance.GetMonsterDataByID(data.Parameter))
            monster.Die();
        Singleton<Player>.Instance.gainGameCoin(Singleton<GlobalDefine>.Instance.DiamondPerHunter);
        Answered(AnalyticsEventCategory.Event, "Confirm");
    }

    /// <summary>
    /// The tour group visits its place and pays DiamondPerTourGroupShip.
    /// </summary>
    public void OnConfirmTourGroup()
    {
        TileGround tile = CacheTile();
        Accept(EventManager.VisitTicks);
        Singleton<Player>.Instance.gainGameCoin(Singleton<GlobalDefine>.Instance.DiamondPerTourGroupShip);
        Singleton<Player>.Instance._playerData.AchievementCounter[(int)AchievementCounter.TourGuide]++;
        Singleton<Player>.Instance.achievementChecker(AchievementCounter.TourGuide);
        Singleton<TimeLineManager>.Instance.add(DateTime.Now, TimeLineEvent.TourGroupEvent, tile == null ? string.Empty : tile._AreaTag.ToString());
        Answered(AnalyticsEventCategory.Event, "Confirm");
    }

    /// <summary>
    /// A super good ship gives its energy at once; another gives the video reward's energy once a
    /// video has been watched.
    /// </summary>
    public void OnConfirmGoodShip()
    {
        int level = Singleton<Player>.Instance._playerData.WindmillLevel - 1;
        if (Events.isSuperGoodShipReady())
        {
            Singleton<Player>.Instance.gainEnergy(Singleton<GlobalDefine>.Instance.EnergyPerSuperGoodShip[level]);
        }
        else
        {
            int energy = Singleton<GlobalDefine>.Instance.EnergyPerADReward[level];
            Singleton<ADManager>.Instance.setFinishCallback(() => Singleton<Player>.Instance.gainEnergy(energy));
            Singleton<ADManager>.Instance.playAD();
        }
        Events._GoodShipCount++;
        Answered(AnalyticsEventCategory.Event, "Confirm");
    }

    /// <summary>
    /// The gardener joins the area into one ground for its energy: the tiles take the water of
    /// their rank and the combined kind; the first tile is the center.
    /// </summary>
    public void OnConfirmGardenerEvent(CombineGroundData data)
    {
        TileGround center = data.TileList[0];
        int cost = center.GetCombineEnergyRequirement(data.TileList, data.CombineType);
        if (Singleton<Player>.Instance._playerData.Energy < cost)
        {
            TextPopUp popup = Singleton<UIManager>.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp);
            popup.show(Singleton<TableManager>.Instance._LocalizationTextTable[2019].textDic[Singleton<Player>.Instance._CurrentLanguage]);
            return;
        }
        Singleton<Player>.Instance.gainEnergy(-cost);
        foreach (KeyValuePair<int, CombineWaterRankData> pair in Singleton<TableManager>.Instance._CombineWaterRankTable)
        {
            if (pair.Value.type != data.CombineType)
                continue;
            foreach (TileGround tile in data.TileList)
            {
                int rank = pair.Value.WaterRank[(tile._CoorY - center._CoorY + 2) * 5 + tile._CoorX - center._CoorX + 2];
                if (rank > 0)
                    tile._TileGroundData._Water = Mathf.Max(tile._TileGroundData._Water, Singleton<TableManager>.Instance._WaterRankTable[rank].MinWater);
            }
            break;
        }
        foreach (TileGround tile in data.TileList)
        {
            tile._TileGroundData.IsCombineGround = true;
            tile._TileGroundData.IsCombineCenter = tile == center;
            tile._TileGroundData.CombineCenter_coorX = center._CoorX;
            tile._TileGroundData.CombineCenter_coorY = center._CoorY;
            tile._TileGroundData._CurrentGroundType = data.CombineType;
            tile.changeGround();
            tile.SetDisplayGroundDirty();
        }
        Answered(AnalyticsEventCategory.Event, "Confirm");
    }

    public void OnCancelApe() { Answered(AnalyticsEventCategory.Event, "Cancel"); }
    public void OnCancelHotel() { Answered(AnalyticsEventCategory.Event, "Cancel"); }
    public void OnCancelMonsterHunter() { Answered(AnalyticsEventCategory.Event, "Cancel"); }
    public void OnCancelTourGroup() { Answered(AnalyticsEventCategory.Event, "Cancel"); }
    public void OnCancelGardener() { Answered(AnalyticsEventCategory.Event, "Cancel"); }

    /// <summary>
    /// A meteor strikes the tile: its creatures die, its hotel, ape or reserve ends, its water burns
    /// away and it burns for a while.
    /// </summary>
    public void onPerformMeteorEffect(TileGround tile)
    {
        Instantiate(MeteorEffectPrefab, tile.transform.position, Quaternion.identity);
        foreach (MonsterData monster in tile.GetMonsterData())
            monster.Die();
        foreach (EventData data in Events._EventDataList)
        {
            if (data.Coordinate_x == tile._CoorX && data.Coordinate_y == tile._CoorY
                && (data._Type == IslandEventType.Hotel || data._Type == IslandEventType.Ape || data._Type == IslandEventType.NatureReserve))
                data._Expired = true;
        }
        tile._TileGroundData._Water = 0;
        tile.AddEffect(TileGroundEffectType.MeteorFire, MeteorFireTicks);
        tile.SetGroundWaterDirty();
        Singleton<TimeLineManager>.Instance.add(DateTime.Now, TimeLineEvent.MeteorEvent, tile._AreaTag.ToString());
        Singleton<GameController>.Instance.CurrentControlState = ControlState.ECS_None;
        isEventViewDirty = true;
    }

    /// <summary>
    /// The cleaner takes the toxic out of the tile.
    /// </summary>
    public void onPerformCleanerEffect(TileGround tile)
    {
        Instantiate(CleanerEffectPrefab, tile.transform.position, Quaternion.identity);
        tile._TileGroundData._Toxic = 0;
        tile._TileGroundData._ToxicTicks = 0;
        tile.FoodUpdate();
        Singleton<ToxicEffectControl>.Instance.SetToxicEffectDirty();
        Singleton<GameController>.Instance.CurrentControlState = ControlState.ECS_None;
    }

    public void onPerformDNARecoverEffect(GameObject target)
    {
        Instantiate(DNARecoverEffectPrefab, target.transform.position, Quaternion.identity);
    }
}
