/*
 * Drives the game through its opening, a save-and-restart round trip and the back key, checking
 * game state, UI and saved data after each step. Each test starts from NewGame or Playing and
 * reads results through Find and Data.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void NewGameBootsThroughTheOpeningToGameplay()
    {
        NewGame();

        Assert.Equal(GameState.EGS_Gameplay, Find<GameController>().CurrentGameState);
        Assert.Equal(50000, Data.Energy);
        Assert.True(Find<UIDailyRewards>().gameObject.activeSelf);
        Assert.Equal(UITAG.DailyRewards, Find<UIManager>().CurrentOpenedNormalUI);
        Assert.Equal(176, Player.GetAllTileGround().Count);
    }

    [Fact]
    public void AStartWithASaveLoadsTheSameIsland()
    {
        Playing();
        TileGround tile = Player.GetTileByCoordinate(12, 7);
        // Changes water, a monster, coins, a bag item and a timeline entry so each can be checked
        // after Restart.
        tile._TileGroundData._Water = 640;
        tile._TileGroundData._monsters.Add(MonsterData.CreateWithID(3, tile));
        Data.GameCoin = 7;
        Singleton<ItemBagManager>.Instance.UpdateBag(1, 2);
        Singleton<TimeLineManager>.Instance.add(System.DateTime.Now, TimeLineEvent.LakeAppear, "12007");

        Restart();

        Assert.Equal(GameState.EGS_Gameplay, Find<GameController>().CurrentGameState);
        Assert.Equal(7, Data.GameCoin);
        Assert.Equal(2, Data.ItemBag[1]);
        // At least the 50000 opening energy plus 5000; the lower bound tolerates energy gained
        // while the game runs.
        Assert.True(Data.Energy >= 50000 + 5000);
        TileGround loaded = Player.GetTileByCoordinate(12, 7);
        Assert.Equal(640, loaded._TileGroundData._Water);
        Assert.Equal(3, loaded._TileGroundData._monsters[0]._MonsterID);
        // The loaded monster must point back at the loaded tile instance, not only carry the right
        // ID.
        Assert.Same(loaded, loaded._TileGroundData._monsters[0]._Parent);
        Assert.Contains(Singleton<TimeLineManager>.Instance.timeLineDic.Values, entry => entry.parameter == "12007");

        Find<UIManager>().OpenLoading();
        Assert.Equal(1, Find<UIManager>().loading.loadingText.color.a);
    }

    [Fact]
    public void TheBackKeyClosesTheOpenScreenOrSavesAndQuits()
    {
        Playing();
        Find<UIHomeScreen>().onClickIllustration();
        Assert.Equal(UITAG.Illustration, Find<UIManager>().CurrentOpenedNormalUI);
        // The first Escape only closes the open screen; the second, with nothing open, quits and
        // must have written the save.
        Input.PressKey(KeyCode.Escape);
        Frames(1);
        Assert.Equal(UITAG.None, Find<UIManager>().CurrentOpenedNormalUI);
        Assert.False(Application.isQuitting);

        Data.GameCoin = 7;
        Input.PressKey(KeyCode.Escape);
        Frames(1);
        Assert.True(Application.isQuitting);
        Assert.Equal(7, SaveSystem.load(false, null).playerData.GameCoin);
    }
}
