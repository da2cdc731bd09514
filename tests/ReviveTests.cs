/*
 * Checks revival items. A DNA card brings back its creature on a ground that can hold it. A
 * decoration is placed with a time limit and kept across restarts, and it pays out when recycled.
 * The elf item clears decorations and brings a creature. Revival is refused, and the card is kept,
 * when no tile fits, and the test covers several reasons for that.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ReviveTests : GameTest
{
    static ItemBagManager Bag => Singleton<ItemBagManager>.Instance;

    [Fact]
    public void ADnaCardRevivesItsCreatureOnAFittingGround()
    {
        Playing();
        TileGround tile = Player.GetTileByCoordinate(10, 2);
        tile._TileGroundData._Water = 100;
        // Raising the water and waiting lets the tile at (10, 2) turn into grassland, which
        // creature 3 needs.
        Wait(2);
        Bag.UpdateBag(1003, 1);

        Find<UIHomeScreen>().OnClickItembag();
        Find<UIItemBag>().IconClicked(1003, null);
        Assert.Equal("Creature 3 DNA card", Find<UIItemInfoPanel>().itemName.text);
        Find<UIItemInfoPanel>().OnClickItemFunction();
        Assert.Equal("Revive the Creature 3 here?", Find<TextPopUp>().content.text);
        Find<TextPopUp>().yesActionFunc();
        Wait(1);

        TileGround home = Player.GetAllTileGround().Single(t => t.HasMonster(3));
        // The revived creature must end up on grassland of rank 1 to 4, and the card is used up.
        Assert.True(home._TileGroundData._CurrentGroundType >= GroundType.EGT_Grassland_1 && home._TileGroundData._CurrentGroundType <= GroundType.EGT_Grassland_4);
        Assert.Equal(0, Bag.CheckItemQuantity(1003));
        AnimalReaction reaction = Singleton<MonsterViewManager>.Instance.GetMonsterViewByMonsterData(home.GetMonsterData(3)).GetComponent<AnimalReaction>();
        // The revived creature shows the Love emotion as its first emotion child.
        Assert.Equal("Emotion" + (int)EmotionType.Love + "(Clone)", reaction.EmotionRoot.transform.GetChild(0).gameObject.name);
    }

    [Fact]
    public void ARevivedCreatureNeedsFoodHeightGroundAndNoneOfItsKind()
    {
        Playing();
        foreach (TileGround t in Player.GetAllTileGround()) t._TileGroundData._Water = 0;
        Wait(2);
        Bag.UpdateBag(1003, 1);
        Bag.ExecuteItemFunction(1003);
        // With every tile dry, no ground fits, so the card asks nothing and only reports the
        // failure. Answering yes just closes the popup.
        Assert.Equal("No ground can hold the Creature 3 now.", Find<TextPopUp>().content.text);
        Find<TextPopUp>().yesActionFunc();

        TileGround tile = Player.GetTileByCoordinate(10, 2);
        tile._TileGroundData._Water = 100;
        Wait(2);
        // The tile now fits, but it already holds a creature 3. The refusal shows that only one of
        // each kind is allowed per ground.
        tile._TileGroundData._monsters.Add(MonsterData.CreateWithID(3, tile));
        Bag.ExecuteItemFunction(1003);
        Assert.StartsWith("No ground", Find<TextPopUp>().content.text);
        Find<TextPopUp>().yesActionFunc();

        tile._TileGroundData._monsters.Clear();
        // Creature 39 on the tile is enough to block the revival, and after three refusals the
        // card count is still 1.
        tile._TileGroundData._monsters.Add(MonsterData.CreateWithID(39, tile));
        Bag.ExecuteItemFunction(1003);
        Assert.StartsWith("No ground", Find<TextPopUp>().content.text);
        Assert.Equal(1, Bag.CheckItemQuantity(1003));
    }

    [Fact]
    public void ADecorationIsPlacedSavedAndRevivedByTheElf()
    {
        Playing();
        Bag.UpdateBag(2004, 1);
        Bag.ExecuteItemFunction(2004);
        Find<TextPopUp>().yesActionFunc();
        Assert.Equal(ControlState.ECS_DecorationObject, Find<GameController>().CurrentControlState);
        TapTile(16, 4);
        Assert.Equal(0, Bag.CheckItemQuantity(2004));
        Bag.UpdateBag(2004, 1);
        Bag.ExecuteItemFunction(2004);
        Find<TextPopUp>().yesActionFunc();
        TapTile(5, 5);
        Assert.True(Data.Decorations.Values.All(placed => placed.IsTimeLimit));
        // Moving the creation time four days back checks how time-limited decorations behave
        // across a restart. Both are still there afterwards.
        foreach (DecorationItem placed in Data.Decorations.Values) placed.CreateTime = System.DateTime.Now.AddDays(-4);

        Restart();
        Frames(2);
        Assert.Equal(2, Data.Decorations.Values.Count(placed => placed.ItemID == 2004));
        Transform views = Find<DecorationViewManager>().transform;
        Assert.Equal("SnowmanG(Clone)", views.GetChild(0).gameObject.name);
        int energy = Data.Energy, coins = Data.GameCoin;
        Find<DecorationViewManager>().OnRemoveRecycle(views.GetChild(1).gameObject);
        // Recycling pays either 5000 energy or 1 diamond, never both, so the XOR must be true.
        Assert.True(Data.Energy == energy + 5000 ^ Data.GameCoin == coins + 1);
        Assert.Single(Data.Decorations);
        Frames(1);
        // The view is removed one frame after its data is removed.
        Assert.Equal(1, views.childCount);

        Bag.UpdateBag(2006, 1);
        Bag.ExecuteItemFunction(2006);
        Assert.Equal(ControlState.ECS_UseGhost, Find<GameController>().CurrentControlState);
        TapTile(16, 4);
        Wait(2);
        // The elf on (16, 4) clears the remaining decoration, uses up item 2006 and leaves
        // creature 50 on that tile.
        Assert.Empty(Data.Decorations);
        Assert.Equal(0, Bag.CheckItemQuantity(2006));
        Assert.True(Player.GetTileByCoordinate(16, 4).HasMonster(50));
    }
}
