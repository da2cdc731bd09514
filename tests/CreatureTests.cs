/*
 * Drives the creature search through the game's own click handlers and screen taps, then checks
 * the player data, tile and field-guide state left after each step. Every test begins with
 * NewGame, either directly or through Searching and Playing, so it runs on a new game in the
 * test's own data folder. Time passes only through Wait and Frames, which run the game's frames so
 * its timers and waits can advance.
 */
using UnityEngine;
using Xunit;

public class CreatureTests : GameTest
{
    /// <summary>
    /// Opens the creature clock from the left button and starts a search, which puts the controller
    /// in search mode so the next tile tap picks where to search.
    /// </summary>
    static void Searching()
    {
        Playing();
        Find<UILeftFunctionButton>().OnClickClock();
        Find<UIMonsterClock>().OnClickSearch();
    }

    [Fact]
    public void ASearchFindsACreatureThatIsBornAfterTheWaitAndAppearsInTheFieldGuide()
    {
        Searching();
        Assert.Equal(ControlState.ECS_SearchMonster, Find<GameController>().CurrentControlState);

        // The tap lands on the screen point under the tile's center, so it takes the same input
        // path as a touch rather than calling the tile directly.
        TapTile(12, 7);
        Assert.Equal(SearchMonsterState.Confirm, Data.NextMonsterState);
        Assert.Equal(12007, Data.NextMonsterData._AreaTag);
        Assert.Contains(Data.NextMonsterData._MonsterID, Data.NextMonsterCandidate.Keys);
        int id = Data.NextMonsterData._MonsterID;

        Find<UIMonsterClock>().OnClickConfirmNextMonster();
        Assert.Equal(SearchMonsterState.Wait, Data.NextMonsterState);
        Assert.Equal(80, Data.NextMonsterTick);
        Assert.False(Find<UIMonsterClock>().ConfirmTime.gameObject.activeInHierarchy);
        // Five coins are set so the diamond boost can pay; confirming the popup with its yes
        // handler takes one, leaving 4.
        Data.GameCoin = 5;
        Find<UIMonsterClock>().OnBoostWithDiamond();
        Find<TextPopUp>().yesActionFunc();
        Assert.Equal(4, Data.GameCoin);
        // Two seconds of frames are enough for the boosted wait to end and the answer to become
        // ready.
        Wait(2);
        Assert.Equal(SearchMonsterState.Answer, Data.NextMonsterState);

        Find<UILeftFunctionButton>().OnClickClock();
        Find<UIMonsterClock>().OnClickConfirmAnswer();
        TileGround tile = Player.GetTileByCoordinate(12, 7);
        Assert.True(tile.HasMonster(id));
        Assert.Equal(SearchMonsterState.None, Data.NextMonsterState);
        Wait(2);
        Assert.NotNull(Singleton<MonsterViewManager>.Instance.GetMonsterViewByMonsterData(tile.GetMonsterData(id)));
        Assert.Equal(MonsterState.Appear, Player.monsterIllustration[id].currentState);

        Find<UIHomeScreen>().onClickIllustration();
        Frames(2);
        Find<UIIllustration>().IconClicked(id);
        // The number label pads the id to two digits after "# ", so creature 3 would read "# 03".
        Assert.Equal(string.Format("# {0:00}", id), Find<UIIllustration>().Number.text);
    }

    [Fact]
    public void OnlyCreaturesWhoseFoodHeightAndGroundFitCanBeBornAndNotTwice()
    {
        NewGame();
        TileGround tile = Grassland(10, 2);
        Assert.Equal(GroundType.EGT_Grassland_3, tile._TileGroundData._CurrentGroundType);
        Assert.Equal(7, tile.GetRestFoodOnGround());

        var candidates = tile.GetMonsterBornList(false);
        Assert.Contains(3, candidates);
        Assert.Contains(39, candidates);
        Assert.DoesNotContain(2, candidates);
        Assert.DoesNotContain(7, candidates);

        tile._TileGroundData._monsters.Add(MonsterData.CreateWithID(3, tile));
        candidates = tile.GetMonsterBornList(false);
        Assert.DoesNotContain(3, candidates);
        Assert.DoesNotContain(39, candidates);
        Assert.Contains(15, candidates);
        // MonsterBorn is expected to pick from the same list, so whatever it returns must be one
        // of the candidates just computed.
        Assert.Contains(tile.MonsterBorn()._MonsterID, candidates);
    }

    [Fact]
    public void BoostsAndSearchesRefuseWhatThePlayerCannotHave()
    {
        Searching();
        // Tile (5,5) is expected to have nothing to find, so no search target is set and the
        // cloud's talk text explains why.
        TapTile(5, 5);
        Assert.Null(Data.NextMonsterData);
        Assert.Equal("Nothing lives here yet.", Find<CloudManager>().TalkText.text);

        TapTile(12, 7);
        Find<UIMonsterClock>().OnClickConfirmNextMonster();
        Find<UIMonsterClock>().OnBoostWithDiamond();
        Assert.Equal("Not enough diamonds.", Find<TextPopUp>().content.text);
        Find<TextPopUp>().yesActionFunc();
        // Even 9999 energy is expected to fall short, and the refusal must leave both the wait of
        // 80 and the energy unchanged.
        Data.Energy = 9999;
        Find<UIMonsterClock>().OnBoostWithEnergy();
        Assert.Equal("Not enough energy.", Find<TextPopUp>().content.text);
        Assert.Equal(80, Data.NextMonsterTick);
        Assert.Equal(9999, Data.Energy);
    }

    [Fact]
    public void AWatchedVideoShortensTheWaitAfterThePermissionsAreGranted()
    {
        Searching();
        TapTile(12, 7);
        Find<UIMonsterClock>().OnClickConfirmNextMonster();
        // A long wait of 3000 is set so that the boost's effect shows as a drop to 600.
        Data.NextMonsterTick = 3000;

        Find<UIMonsterClock>().OnBoostWithAD();
        Frames(4);

        Assert.Equal(600, Data.NextMonsterTick);
        Assert.Equal(1, Data.UsedMonsterBoost);
    }
}
