/*
 * Checks the seasonal events, each gated by dates in GlobalDefine: the Christmas Santa and shop,
 * the absence of Christmas outside its window, buying and opening New Year red envelopes, and the
 * once-a-day Pride shooting star. The date setters are passed into NewGame so the event window
 * already includes today when the game starts. The daily rewards popup is confirmed before
 * anything seasonal appears.
 */
using System;
using UnityEngine;
using Xunit;

public class SeasonTests : GameTest
{
    static void XmasAroundToday()
    {
        GlobalDefine define = Find<GlobalDefine>();
        // The window runs from three days before today to three days after, so today is inside it
        // whatever the date.
        define.XmasEventStart = DateTime.Today.AddDays(-3);
        define.XmasEventEnd = DateTime.Today.AddDays(3);
    }

    static void PrideAroundToday()
    {
        GlobalDefine define = Find<GlobalDefine>();
        define.PrideEventStart = DateTime.Today.AddDays(-3);
        define.PrideEventLimit = DateTime.Today.AddDays(3);
    }

    [Fact]
    public void SantaBringsAGiftAndTheChristmasShopSellsDecorations()
    {
        NewGame(XmasAroundToday);
        Find<UIDailyRewards>().OnClickConfirm();
        Frames(1);
        XmasEventManager xmas = Find<XmasEventManager>();
        Assert.True(xmas.SantaAppear);
        Assert.True(Find<UILeftFunctionButton>().XmasLayoutButton.activeSelf);

        xmas.OnClickSanta();
        // Catching Santa gives item 2012, and Santa is gone one frame later.
        Assert.Equal(1, Singleton<ItemBagManager>.Instance.CheckItemQuantity(2012));
        Frames(1);
        Assert.False(xmas.SantaAppear);

        Data.GameCoin = 3;
        Find<UILeftFunctionButton>().OnClickUIXmas();
        Assert.Equal(UITAG.Xmas, Find<UIManager>().CurrentOpenedNormalUI);
        Find<UIXmasObjectPage>().OnClickXmasTree();
        Find<TextPopUp>().yesActionFunc();
        Assert.Equal(1, Singleton<ItemBagManager>.Instance.CheckItemQuantity(9906));
        // The Christmas tree costs exactly 3 diamonds and gives item 9906.
        Assert.Equal(0, Data.GameCoin);
        Find<XmasAnnoucement>().OnClickUI();
        Assert.Equal("Catch Santa for gifts.", Find<XmasAnnoucement>().contentTotal.text);
    }

    [Fact]
    public void OutsideItsDatesChristmasDoesNotCome()
    {
        Playing();
        Frames(1);
        Assert.Null(Find<XmasEventManager>());
        Assert.False(Find<UILeftFunctionButton>().XmasLayoutButton.activeSelf);
        Find<UILeftFunctionButton>().OnClickUIXmas();
        Assert.Null(Find<UIXmas>());
        // With no date setter, no Christmas manager is created, its button is hidden and clicking
        // it opens nothing. The shooting star is absent too.
        Assert.Null(Find<GameController>().shootingStar);
    }

    [Fact]
    public void TheNewYearOpensARedEnvelopeOrSellsOne()
    {
        Playing();
        Find<UILeftFunctionButton>().OnClickUINewYear();
        UINewYear newYear = Find<UINewYear>();

        newYear.OnClickOpenRedEnvelope();
        Assert.Equal("Buy one for 3 diamonds?", Find<TextPopUp>().content.text);
        Find<TextPopUp>().yesActionFunc();
        Frames(2);
        // With no diamonds, confirming the purchase turns into a "Not enough diamonds." popup,
        // which yes simply closes.
        Assert.Equal("Not enough diamonds.", Find<TextPopUp>().content.text);
        Find<TextPopUp>().yesActionFunc();

        Data.GameCoin = 3;
        newYear.OnClickOpenRedEnvelope();
        Find<TextPopUp>().yesActionFunc();
        // The red envelope is item 4, so buying one adds it to the bag at the cost of 3 diamonds.
        Assert.Equal(1, Singleton<ItemBagManager>.Instance.CheckItemQuantity(4));
        Assert.Equal(0, Data.GameCoin);
        Assert.Equal("x1", newYear.redEnvelopeQuantity.text);

        var draw = Singleton<TableManager>.Instance._ProbabilityTable[2].probabilityList;
        draw.Clear();
        // Opening item 4 draws from table 2. Reducing that table to one entry, two of item 13,
        // makes the result certain.
        draw.Add(new ItemProbability(13, 2, 1));
        newYear.OnClickOpenRedEnvelope();
        Assert.Equal(0, Singleton<ItemBagManager>.Instance.CheckItemQuantity(4));
        Assert.Equal(2, Singleton<ItemBagManager>.Instance.CheckItemQuantity(13));
    }

    [Fact]
    public void DuringPrideATappedShootingStarGivesItsItemOnceADay()
    {
        NewGame(PrideAroundToday);
        Find<UIDailyRewards>().OnClickConfirm();
        Assert.NotNull(Find<GameController>().shootingStar);
        // Waiting just over three seconds lets the shooting star object appear so it can be
        // tapped.
        Wait(3.1f);
        ShootingStarObject star = Find<ShootingStarObject>();
        Assert.NotNull(star);

        Vector3 point = Camera.main.WorldToScreenPoint(star.transform.position);
        PlayerLoop.Tap(point.x, point.y, Frame);

        // The tap records today as the last claim date and opens the item popup.
        Assert.Equal(DateTime.Today, Data.LastGetShootingStar.Date);
        Assert.Equal(UITAG.ItemGetPopup, Find<UIManager>().CurrentOpenedNormalUI);
        Find<UIItemGetPopup>().OnClickConfirm();
        Wait(8);
        Assert.Null(Find<ShootingStarObject>());

        Restart();
        Wait(4);
        // The claim date survives the restart, so no star comes again on the same day.
        Assert.Null(Find<ShootingStarObject>());
    }
}
