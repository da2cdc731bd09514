/*
 * Exercises the diamond store, real-money purchases through UnityPurchasing and the daily login
 * reward, asserting on diamonds, energy, bag contents and popup text. In the purchase test only
 * the purchase after PayNextPurchase is paid, so the unpaid and paid paths both run in one test.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class StoreTests : GameTest
{
    [Fact]
    public void TheDiamondShopSpendsDiamondsOnWhatItSells()
    {
        Playing();
        Data.GameCoin = 100;
        int energy = Data.Energy;
        Find<UIHomeScreen>().onClickStore();
        UIStore store = Find<UIStore>();

        // From 100 diamonds, small energy costs 10 (100 to 90), a windmill level 20 (90 to 70) and
        // the cleaner 20 (70 to 50).
        store.BuySmallEnergy();
        Assert.Equal(90, Data.GameCoin);
        Assert.Equal(energy + 50000, Data.Energy);
        store.BuyWindmillLevel();
        Assert.Equal(2, Data.WindmillLevel);
        Assert.Equal(70, Data.GameCoin);

        Find<UIHomeScreen>().onClickStore();
        Find<UIStore>().BuyCleaner();
        Assert.Equal(50, Data.GameCoin);
        Assert.Equal(1, Singleton<ItemBagManager>.Instance.CheckItemQuantity(2));
        // Accepting the popup after the cleaner purchase switches controls to cleaner mode.
        Find<TextPopUp>().yesActionFunc();
        Assert.Equal(ControlState.ECS_ControlCleaner, Find<GameController>().CurrentControlState);

        Find<UIFunctionButton>().onClickWatering();
        Find<UIHomeScreen>().onClickStore();
        // With 50 diamonds the meteor is refused and nothing is charged.
        Find<UIStore>().BuyMeteor();
        Assert.Equal("Not enough diamonds.", Find<TextPopUp>().content.text);
        Assert.Equal(50, Data.GameCoin);
        Data.WindmillLevel = 10;
        Find<UIStore>().BuyWindmillLevel();
        Assert.Equal("The windmill is at its top level.", Find<TextPopUp>().content.text);
    }

    [Fact]
    public void APurchaseGrantsItsPackOnlyWhenPaid()
    {
        Playing();
        Find<UIHomeScreen>().onClickDiamondStore();
        Frames(2);
        UIStore store = Find<UIStore>();

        // Without payment, pack 6 grants nothing and shows a failure popup.
        store.onClickBuyDiamond(6);
        Frames(1);
        Assert.Equal(0, Data.GameCoin);
        Assert.False(Data.NewbiePackPurchased);
        Assert.Equal("The purchase did not go through.", Find<TextPopUp>().content.text);

        UnityPurchasing.PayNextPurchase();
        store.onClickBuyDiamond(6);
        Frames(2);
        Assert.Equal(50, Data.GameCoin);
        Assert.Equal(1, Singleton<ItemBagManager>.Instance.CheckItemQuantity(1));
        Assert.True(Data.NewbiePackPurchased);
        // The newbie pack offer object must be gone once the pack is bought.
        Assert.DoesNotContain(Object.FindObjectsOfType<Transform>(), t => t.gameObject.name == "NewbiePack001(Clone)");

        // The payment was used by pack 6, so pack 0 goes unpaid and the balance stays 50.
        store.onClickBuyDiamond(0);
        Frames(1);
        Assert.Equal(50, Data.GameCoin);
    }

    [Fact]
    public void TheDailyRewardIsGrantedOnceADay()
    {
        NewGame();
        int energy = Data.Energy;
        Find<UIDailyRewards>().OnClickConfirm();
        Assert.Equal(energy + 5000, Data.Energy);
        Find<GameController>().setAndOpenDailyRewards();
        Assert.Null(Find<UIDailyRewards>());

        // Zeroing the last reward day makes the next start treat the reward as due; two confirms
        // still leave one of item 0.
        Data.LastGetloginRewardDay = 0;
        Restart();
        Assert.Equal(UITAG.DailyRewards, Find<UIManager>().CurrentOpenedNormalUI);
        Assert.Equal(2, Data.LoginRewardsDays);
        Find<UIDailyRewards>().OnClickConfirm();
        Find<UIManager>().GetUIController<UIDailyRewards>(UITAG.DailyRewards).OnClickConfirm();
        Assert.Equal(1, Singleton<ItemBagManager>.Instance.CheckItemQuantity(0));
    }
}
