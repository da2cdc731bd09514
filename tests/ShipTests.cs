/*
 * Checks the ship events run by EventManager: a ship arriving and its confirmed offer paying out,
 * a hotel paying for each full day until its stay ends, the gardener joining matching tiles into a
 * combined area, and the conch calling a chosen ship whose hunters take creatures of one kind.
 * Offers are created with NewShip or the conch, then confirmed through the ship page, and time is
 * moved on with UpdateEvent instead of waiting.
 */
using UnityEngine;
using Xunit;

public class ShipTests : GameTest
{
    static EventManager Events => Find<Player>()._EventManager;

    [Fact]
    public void AShipArrivesItsPageOpensAndTheConfirmedOfferPays()
    {
        Playing();
        Events._NextShipTicks = 1;
        Wait(2);
        Assert.NotEqual(ShipEventType.None, Events._CurrentShip);
        Assert.True(Find<EventViewManager>().ShipObject.activeSelf);

        // The ship that arrived is random, so it is cleared first to allow a known tour group
        // offer.
        Events.ResetOnAnswer();
        Assert.True(Events.NewShip(ShipEventType.TourGroup));
        Find<EventViewManager>().OnClickShip();
        UIShipEventLayout page = Find<UIShipEventLayout>();
        Assert.True(page.TourGroupLayout.activeSelf);
        Assert.StartsWith("The tour group visits", page.Content.text);

        page.OnClickConfirm();

        Assert.Equal(Singleton<GlobalDefine>.Instance.DiamondPerTourGroupShip, Data.GameCoin);
        Assert.Equal(1, Data.AchievementCounter[(int)AchievementCounter.TourGuide]);
        Assert.True(Events.HasEvent(IslandEventType.TourGroup));
        Assert.Equal(ShipEventType.None, Events._CurrentShip);
        // Confirming pays the tour group diamonds, counts the TourGuide achievement, starts the
        // event, clears the ship and closes the page.
        Assert.Null(Find<UIShipEventLayout>());
    }

    [Fact]
    public void AHotelPaysForEachFullDayToTheLastAndItsLandGoesBackWhenItsStayEnds()
    {
        Playing();
        Assert.True(Events.NewShip(ShipEventType.Hotel));
        EventData offer = Events._EventDataCache;
        Find<EventViewManager>().OnClickShip();
        Find<UIShipEventLayout>().OnClickConfirm();
        TileGround tile = Player.GetTileByCoordinate(offer.Coordinate_x, offer.Coordinate_y);
        Assert.True(tile.HasEffect(TileGroundEffectType.Hotel));
        Assert.True(Data.missionData.HotelCondition);

        Events.UpdateEvent(EventManager.TicksPerDay - 1);
        // Pay is counted only for whole days: one tick short of a day gives 0, and the next tick
        // gives 3.
        Assert.Equal(0, Events.CurrentHotelDiamond());
        Events.UpdateEvent(1);
        Assert.Equal(3, Events.CurrentHotelDiamond());
        Find<HotelView>().OnClickHotel();
        Assert.Equal(3, Data.GameCoin);
        Assert.Equal(0, Events.CurrentHotelDiamond());

        // This brings the total to HotelStayTicks, which ends the stay and removes the hotel
        // effect. The 6 still unpaid are two more full days at 3 each, and they can be collected
        // after the stay ends.
        Events.UpdateEvent(EventManager.HotelStayTicks - EventManager.TicksPerDay);
        Assert.False(Events.HasEvent(IslandEventType.Hotel));
        Assert.False(tile.HasEffect(TileGroundEffectType.Hotel));
        Assert.Empty(Events._EventDataList);
        Assert.Equal(6, Events.CurrentHotelDiamond());
        Find<HotelView>().OnClickHotel();
        Assert.Equal(9, Data.GameCoin);
    }

    [Fact]
    public void TheGardenerJoinsAMatchingAreaForTheWaterItNeeds()
    {
        Playing();
        TileGround center = Player.GetTileByCoordinate(5, 5);
        foreach (int[] at in new[] { new[] { 5, 5 }, new[] { 4, 5 }, new[] { 6, 5 }, new[] { 5, 4 }, new[] { 5, 6 } })
        {
            TileGround tile = Player.GetTileByCoordinate(at[0], at[1]);
            // Five tiles in a plus shape around (5, 5) are turned into dry desert, which forms an
            // oasis combination.
            tile._TileGroundData._CurrentGroundType = GroundType.EGT_Desert_2;
            tile._TileGroundData._Water = 50;
        }

        CombineGroundData oasis = center.GetCombineList().Find(data => data.CombineType == GroundType.EGT_Oasis_1);
        Assert.Equal(5, oasis.TileList.Count);
        Assert.Same(center, oasis.TileList[0]);
        // The energy needed is 5 tiles × 250 × 40 = 50000.
        Assert.Equal(5 * 250 * 40, center.GetCombineEnergyRequirement(oasis.TileList, oasis.CombineType));

        Find<EventViewManager>().OnConfirmGardenerEvent(oasis);
        Assert.True(center._TileGroundData.IsCombineCenter);
        Assert.True(Player.GetTileByCoordinate(4, 5)._TileGroundData.IsCombineGround);
        // After joining, every tile is combined ground of type Oasis 3. The center is flagged as
        // the center and no longer offers a combination.
        Assert.Equal(GroundType.EGT_Oasis_3, Player.GetTileByCoordinate(4, 5)._TileGroundData._CurrentGroundType);
        Assert.Equal(5, Player.GetCombineTileArea(5, 5).Count);
        Assert.Empty(center.GetCombineList());
    }

    [Fact]
    public void TheConchCallsTheChosenShipAndTheHuntersTakeTheirKind()
    {
        Playing();
        TileGround tile = CreatureOn(10, 2, 3);
        Singleton<ItemBagManager>.Instance.UpdateBag(8, 1);

        Singleton<ItemBagManager>.Instance.ExecuteItemFunction(8);
        Find<UIEventShipSelect>().OnClickSelectShip((int)ShipEventType.MonsterHunter);
        Assert.Equal(0, Singleton<ItemBagManager>.Instance.CheckItemQuantity(8));
        Assert.True(Find<UIShipEventLayout>().MonsterHunterLayout.activeSelf);
        // The hunters' offer targets creature 3, the kind now living on the island.
        Assert.Equal(3, Events._EventDataCache.Parameter);
        UIShipEventLayout layout = Find<UIShipEventLayout>();
        layout.SetScrollView(ShipEventType.MonsterHunter);
        // Calling SetScrollView twice still leaves a single selectable entry, so rebuilding the
        // list does not add duplicates.
        layout.SetScrollView(ShipEventType.MonsterHunter);
        Frames(1);
        Assert.Single(layout.SelectObject);
        Assert.Equal(1, layout.SelectScrollView.content.childCount);
        layout.OnClickConfirm();
        Frames(1);

        Assert.False(tile.HasMonster(3));
        // Confirming removes creature 3, pays DiamondPerHunter, and hides the hunter's diamond
        // icon.
        Assert.Equal(Singleton<GlobalDefine>.Instance.DiamondPerHunter, Data.GameCoin);
        Assert.False(Find<HunterView>().HunterDiamond.activeSelf);
    }
}
