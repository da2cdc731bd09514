/*
 * Checks the item bag from start to finish: opening the bag and using a meteor from its info
 * panel, poison and cleaner items that work on a tapped creature or tile, counts that UpdateBag
 * sends to the player instead of the bag, weighted draws that fill the bag, and a combination that
 * takes its ingredients only when all of them are present. Items are added straight into the bag
 * with UpdateBag, and then either the UI is driven or ExecuteItemFunction is called to put the
 * game into the matching control state before a tap.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ItemTests : GameTest
{
    static ItemBagManager Bag => Singleton<ItemBagManager>.Instance;

    [Fact]
    public void AMeteorFromTheBagStrikesTheTappedGround()
    {
        Playing();
        TileGround tile = CreatureOn(10, 2, 3);
        Bag.UpdateBag(1, 2);
        Bag.UpdateBag(13, 1);

        Find<UIHomeScreen>().OnClickItembag();
        Frames(1);
        Assert.Equal(UITAG.ItemBag, Find<UIManager>().CurrentOpenedNormalUI);
        // Item 1 and item 13 were added, so two icons are shown.
        Assert.Equal(2, Object.FindObjectsOfType<UIItemBagIcon>().Length);
        Find<UIItemBag>().IconClicked(1, null);
        Assert.Equal("Meteor", Find<UIItemInfoPanel>().itemName.text);
        Find<UIItemInfoPanel>().OnClickItemFunction();
        // Using the meteor must close the bag, so the next tap reaches the island instead of the
        // bag UI.
        Assert.False(Find<UIItemBag>() != null);
        Assert.Equal(ControlState.ECS_ControlMeteor, Find<GameController>().CurrentControlState);

        TapTile(10, 2);

        Assert.Equal(1, Bag.CheckItemQuantity(1));
        Assert.Equal(1, Data.UsedMeteor);
        Assert.False(tile.HasMonster(3));
        // The meteor kills creature 3, sets the tile's water to 0, and leaves a MeteorFire effect.
        // Control then returns to ECS_None, and one of the two meteors stays in the bag.
        Assert.Equal(0, tile._TileGroundData._Water);
        Assert.True(tile.HasEffect(TileGroundEffectType.MeteorFire));
        Assert.Equal(ControlState.ECS_None, Find<GameController>().CurrentControlState);
    }

    [Fact]
    public void PoisonKillsTheTappedCreatureAndTheCleanerClearsTheToxic()
    {
        Playing();
        TileGround tile = CreatureOn(10, 2, 3);
        // Marking the creature views dirty and waiting one frame builds the creature's view, so
        // its world position can be turned into a screen point to tap.
        Singleton<MonsterViewManager>.Instance.SetMonsterViewDirty();
        Frames(1);
        Bag.UpdateBag(0, 1);
        Bag.UpdateBag(2, 1);

        Bag.ExecuteItemFunction(0);
        Vector3 creature = Camera.main.WorldToScreenPoint(Singleton<MonsterViewManager>.Instance.GetMonsterViewByMonsterData(tile.GetMonsterData(3)).transform.position);
        PlayerLoop.Tap(creature.x, creature.y, Frame);
        Assert.False(tile.HasMonster(3));
        // Killing the creature with poison leaves 4 toxic on its tile, which the cleaner (item 2)
        // then sets back to 0.
        Assert.Equal(4, tile._TileGroundData._Toxic);
        Assert.Equal(0, Bag.CheckItemQuantity(0));

        Bag.ExecuteItemFunction(2);
        TapTile(10, 2);
        Assert.Equal(0, tile._TileGroundData._Toxic);
        Assert.Equal(0, Bag.CheckItemQuantity(2));
    }

    [Fact]
    public void UpdateBagSendsDiamondsAndEnergyToThePlayerAndRefusesNegativeCounts()
    {
        Playing();
        int coins = Data.GameCoin, energy = Data.Energy;
        Bag.UpdateBag(5, 3);
        // Items 5 and 6 are not stored in the bag: they go to GameCoin and Energy, so no bag entry
        // is created.
        Bag.UpdateBag(6, 500);
        Assert.Equal(coins + 3, Data.GameCoin);
        Assert.Equal(energy + 500, Data.Energy);
        Assert.False(Data.ItemBag.ContainsKey(5));

        Bag.UpdateBag(1, 1);
        // Removing more than the bag holds is refused outright: the count stays 1 instead of being
        // clamped to 0. Removing an item that is not there adds no entry.
        Bag.UpdateBag(1, -2);
        Assert.Equal(1, Bag.CheckItemQuantity(1));
        Bag.UpdateBag(2, -1);
        Assert.Equal(0, Bag.CheckItemQuantity(2));
        Assert.False(Data.ItemBag.ContainsKey(2));
    }

    [Fact]
    public void ADrawPicksByWeightAndPutsTheItemInTheBag()
    {
        Playing();
        var tables = Singleton<TableManager>.Instance._ProbabilityTable;
        tables[2].probabilityList.Clear();
        // Table 2 is reduced to two entries. Judging by the assertions, the arguments are ID,
        // quantity and weight, so item 0 (weight 3) should come out about three draws in four, two
        // at a time.
        tables[2].probabilityList.Add(new ItemProbability(13, 1, 1));
        tables[2].probabilityList.Add(new ItemProbability(0, 2, 3));
        Bag.UpdateBag(4, 1);
        // Using item 4 draws once from table 2 and uses up the item.
        Bag.ExecuteItemFunction(4);
        Assert.Equal(0, Bag.CheckItemQuantity(4));

        var counts = new Dictionary<int, int> { { 13, 0 }, { 0, 0 } };
        for (int i = 0; i < 400; i++)
            counts[Singleton<GachaManager>.Instance.Draw(2).id]++;

        // There are 401 draws in all (one from item 4 and 400 direct draws). Each draw adds one
        // item 13 or two item 0, so qty13 + qty0 / 2 equals the number of draws.
        Assert.Equal(401, Bag.CheckItemQuantity(13) + Bag.CheckItemQuantity(0) / 2);
        // The expected count is 400 × 3/4 = 300, and the range allows for random spread.
        Assert.InRange(counts[0], 250, 350);
    }

    [Fact]
    public void ACombinationTakesItsIngredientsOnlyWhenAllAreThere()
    {
        Playing();
        Bag.UpdateBag(9, 1);
        Bag.UpdateBag(0, 2);
        Bag.UpdateBag(13, 2);
        Bag.ExecuteItemFunction(9);
        UICombinePanel panel = Find<UICombinePanel>();
        // Using item 9 opens the combine panel with two ingredient rows.
        Assert.Equal(2, Object.FindObjectsOfType<UICombineObject>().Length);

        panel.OnClickConfirm();
        // With only two of item 13 the recipe is short, so nothing is taken and no item 1 is made.
        Assert.Equal("Not enough Shell.", Find<TextPopUp>().content.text);
        Assert.Equal(2, Bag.CheckItemQuantity(0));
        Assert.Equal(0, Bag.CheckItemQuantity(1));

        Bag.UpdateBag(13, 1);
        panel.OnClickConfirm();
        Assert.Equal(1, Bag.CheckItemQuantity(1));
        Assert.Equal(0, Bag.CheckItemQuantity(0));
        // Once a third item 13 is added, the combination takes all of item 0 (2) and all of item
        // 13 (3) and gives one item 1. The panel then switches to its product layout.
        Assert.Equal(0, Bag.CheckItemQuantity(13));
        Assert.True(panel.ProductLayout.activeSelf);
        Assert.False(panel.gradientArea.gameObject.activeInHierarchy);
    }
}
