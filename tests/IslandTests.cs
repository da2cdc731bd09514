/*
 * Checks the island's clock and ground rules: ticks that add energy, catching up on time spent
 * away or paused, water use by ground type, ground changes at a water boundary, creatures dying
 * and their bodies being removed, and toxic fading. Most tests set one tile's fields by hand and
 * then call that tile's own methods, so a single rule is checked without waiting for the game
 * loop.
 */
using System;
using UnityEngine;
using Xunit;

public class IslandTests : GameTest
{
    [Fact]
    public void TicksAddEnergyAndTheTimeAwayDriesTheGrounds()
    {
        Playing();
        int energy = Data.Energy;
        // The four-hour case below implies one tick every 1.5 seconds, so 30 seconds here gives 20
        // ticks at one energy each.
        Wait(30);
        Assert.Equal(energy + 20, Data.Energy);
        // Assumes the home screen's energy label refreshes within 25 frames after the energy
        // changes.
        Frames(25);
        Assert.Equal(Data.Energy.ToString(), Find<UIHomeScreen>()._EnergyText.text);

        // Four hours away: the load catches up 9600 ticks, one water consume among them.
        TileGround desert = Player.GetTileByCoordinate(10, 7);
        desert._TileGroundData._Water = 500;
        energy = Data.Energy;
        // The saved game time is moved four hours back, so the restart sees 4 × 3600 / 1.5 = 9600
        // ticks to replay.
        Data.GameTime = DateTime.Now.AddHours(-4);
        Restart();

        // The upper bound leaves room for a few live ticks that can pass during the restart.
        Assert.InRange(Data.Energy - energy, 9600, 9610);
        // A desert tile with no river beside it loses 75 water per consume, so 425 shows that
        // exactly one consume happened during the catch-up.
        Assert.Equal(500 - 75, Player.GetTileByCoordinate(10, 7)._TileGroundData._Water);
    }

    [Fact]
    public void AResumeAfterAnHourAwayPlaysThatHour()
    {
        Playing();
        // Pausing first means the shifted game time is only noticed on resume, not by a tick in
        // between.
        PlayerLoop.Pause(true);
        Data.GameTime = DateTime.Now.AddHours(-1);
        int energy = Data.Energy;
        PlayerLoop.Pause(false);
        Frames(1);
        // One hour at one tick per 1.5 seconds gives 2400 ticks, and the single frame may add one
        // more.
        Assert.InRange(Data.Energy - energy, 2400, 2401);
    }

    [Fact]
    public void WaterIsConsumedLessBesideARiverAndMoreInADesert()
    {
        NewGame();
        TileGround grassBesideRiver = Player.GetTileByCoordinate(10, 5);
        TileGround desertBesideRiver = Player.GetTileByCoordinate(10, 3);
        TileGround desert = Player.GetTileByCoordinate(10, 7);
        // Changing this tile to desert makes the river case differ only by ground type from the
        // tile at (10, 5).
        desertBesideRiver._TileGroundData._CurrentGroundType = GroundType.EGT_Desert_4;
        foreach (TileGround tile in new[] { grassBesideRiver, desertBesideRiver, desert })
        {
            tile._TileGroundData._Water = 500;
            tile.waterConsume();
        }

        // These numbers set the rates: grass beside a river loses 25, the same desert beside a
        // river loses 38, and a desert away from water loses 75.
        Assert.Equal(500 - 25, grassBesideRiver._TileGroundData._Water);
        Assert.Equal(500 - 38, desertBesideRiver._TileGroundData._Water);
        Assert.Equal(500 - 75, desert._TileGroundData._Water);
    }

    [Fact]
    public void TheGroundChangesAtARankBoundaryAndGoesOnTheTimeline()
    {
        NewGame();
        TileGround tile = Player.GetTileByCoordinate(5, 5);
        // A water value of 99 is one below the boundary, so the tile stays desert. The value of
        // 100 below is the first value that turns it into grassland.
        tile._TileGroundData._Water = 99;
        tile.changeGround();
        Assert.Equal(GroundType.EGT_Desert_1, tile._TileGroundData._CurrentGroundType);

        tile._TileGroundData._Water = 100;
        tile.changeGround();

        Assert.Equal(GroundType.EGT_Grassland_1, tile._TileGroundData._CurrentGroundType);
        Assert.Equal(2, tile._CurrentWaterRank);
        Assert.True(Data.AchievementFlag[(int)AchievementFlag.Geologist_Glassland]);
        // The timeline entry's text ID is 6100 plus the event value, and its parameter for the
        // tile at (5, 5) is "5005".
        Assert.Contains(Singleton<TimeLineManager>.Instance.timeLineDic.Values, entry => entry.textID == 6100 + (int)TimeLineEvent.GrasslandGrow && entry.parameter == "5005");
    }

    [Fact]
    public void ACreatureDiesWhenItsGroundFailsAndItsBodyGoesLater()
    {
        NewGame();
        TileGround tile = CreatureOn(5, 5, 3);
        tile.MonsterUpdate(1);
        // A first update on ground that fits the creature must leave it alive, so the death below
        // comes from the ground change alone.
        Assert.True(tile.HasMonster(3));

        tile._TileGroundData._Water = 0;
        tile.changeGround();
        tile.MonsterUpdate(1);
        Assert.False(tile.HasMonster(3));
        // HasMonster counts only living creatures. The dead body stays in the list until
        // MonsterDyingTicks have passed.
        Assert.Single(tile._TileGroundData._monsters);

        tile.MonsterUpdate(Singleton<GlobalDefine>.Instance.MonsterDyingTicks);
        Assert.Empty(tile._TileGroundData._monsters);
    }

    [Fact]
    public void ACreatureDiesWhenItsGroundGivesTooLittleFood()
    {
        NewGame();
        TileGround tile = CreatureOn(5, 5, 3);
        // Creature 39 is added by hand to the same tile. One update should keep creature 3 alive,
        // remove 39, and never leave the food on the ground below zero.
        tile._TileGroundData._monsters.Add(MonsterData.CreateWithID(39, tile));

        tile.MonsterUpdate(1);

        Assert.True(tile.HasMonster(3));
        Assert.False(tile.HasMonster(39));
        Assert.True(tile.GetRestFoodOnGround() >= 0);
    }

    [Fact]
    public void ToxicFadesOverToxicConsumeTick()
    {
        NewGame();
        TileGround tile = Player.GetTileByCoordinate(5, 5);
        tile._TileGroundData._Toxic = 4;
        // One toxic point fades for each quarter of ToxicConsumeTick. The ticks are summed across
        // calls: q, then 4q − 1 in total leaves 1, and the last tick brings the total to 4q and
        // the toxic to 0.
        int quarter = Singleton<GlobalDefine>.Instance.ToxicConsumeTick / 4;

        tile.TilegroundEffectConsume(quarter);
        Assert.Equal(3, tile._TileGroundData._Toxic);
        tile.TilegroundEffectConsume(3 * quarter - 1);
        Assert.Equal(1, tile._TileGroundData._Toxic);
        tile.TilegroundEffectConsume(1);
        Assert.Equal(0, tile._TileGroundData._Toxic);
    }
}
