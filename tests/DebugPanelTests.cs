/*
 * Checks the debug panels in the game's scene: the demo panel, which sets energy and coins, brings
 * creatures and clears everything, and the simulation panel, which jumps time forward and can rain
 * automatically by a chosen strategy. The tests call the panels' click handlers directly and first
 * set the UI values those handlers read. Time is advanced with Wait and Frames so the effects can
 * be checked afterwards.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DebugPanelTests : GameTest
{
    /// <summary>
    /// Passing true includes inactive objects, which Find does not return here; it takes the first
    /// match, so with no match the [0] index throws IndexOutOfRangeException.
    /// </summary>
    static T Hidden<T>() where T : Object => (T)Object.FindObjectsOfType(typeof(T), true)[0];

    [Fact]
    public void TheDemoPanelSetsTheEnergyAndBringsCreatures()
    {
        Playing();
        DemoControl demo = Hidden<DemoControl>();
        Assert.False(demo.gameObject.activeSelf);
        foreach (TileGround tile in Player.GetAllTileGround())
            if (tile._TileGroundData._CurrentGroundType != GroundType.EGT_River) tile._TileGroundData._Water = 300;
        Wait(2);

        demo.onClickEnergy();
        Assert.Equal(800000, Data.Energy);
        Assert.Equal(1000, Data.GameCoin);
        demo.onClickBornMonster();
        int born = Player.GetAllMonsterData().Count;
        Assert.True(born > 20);
        Assert.True(Player.GetAllTileGround().TrueForAll(tile => tile.GetMonsterData().Count <= 1));

        demo.onClickZero();
        Assert.Empty(Player.GetAllMonsterData());
        Assert.Equal(0, Data.Energy);
    }

    [Fact]
    public void TheSimulationPanelAdvancesEightHours()
    {
        Playing();
        SimulationUIEvents panel = Find<SimulationUIEvents>();
        Assert.False(panel.btn8hrs.activeSelf);
        TileGround desert = Player.GetTileByCoordinate(10, 7);
        desert._TileGroundData._Water = 500;
        int energy = Data.Energy;

        panel.on8HrsButtonClicked();
        Frames(1);

        // InRange keeps both bounds: energy grows by 19200 or 19201, and the desert ends with 275
        // to 350 water, which is 500 less three or two steps of 75.
        Assert.InRange(Data.Energy - energy, 19200, 19201);
        Assert.InRange(desert._TileGroundData._Water, 500 - 3 * 75, 500 - 2 * 75);
        ParameterFacade facade = Singleton<ParameterFacade>.Instance;
        Assert.Equal(ERROR_CODE.SUCCESS, facade.RainByCoordinate(10, 7));
        Assert.False(facade.IsTileReachTopState(10, 7));
        Data.Energy = 1000000;
        // Energy is raised first so rain is not refused for lack of it; the loop rains until the
        // call stops returning SUCCESS, which the next assert expects to happen at the tile's top
        // state, and the test would hang if it never stopped.
        while (facade.RainByCoordinate(10, 7) == ERROR_CODE.SUCCESS) { }
        Assert.True(facade.IsTileReachTopState(10, 7));
        Assert.False(facade.IsTileValid(0, 0));

        panel.resetStrategyOption();
        panel.dropDown.value = 1;
        panel.onSelectSimulateStrategy(1);
        Assert.Equal(5, Singleton<GlobalDefine>.Instance.WaterConsumeSubtractionRiverEffect);
    }

    [Fact]
    public void AutoSimulateRainsByItsStrategyUntilSwitchedOff()
    {
        Playing();
        SimulationUIEvents panel = Find<SimulationUIEvents>();
        // The dropdown value and the toggle are set by hand before each handler is called, because
        // in these stubs changing them raises no event.
        panel.dropDown.value = 1;
        panel.onSelectSimulateStrategy(1);
        panel.toggleIsSimulate.isOn = true;
        panel.onIsSimulateButtonToggled();
        int energy = Data.Energy, water = Player.GetAllTileGround().Sum(tile => tile._TileGroundData._Water);
        Wait(4);
        Assert.True(Data.Energy < energy - 1000);
        Assert.True(Player.GetAllTileGround().Sum(tile => tile._TileGroundData._Water) > water);

        panel.toggleIsSimulate.isOn = false;
        panel.onIsSimulateButtonToggled();
        energy = Data.Energy;
        Wait(4);
        Assert.True(Data.Energy >= energy);

        // With only 100 energy, switching auto rain back on must not push the energy below 100.
        Data.Energy = 100;
        panel.toggleIsSimulate.isOn = true;
        panel.onIsSimulateButtonToggled();
        Wait(4);
        Assert.True(Data.Energy >= 100);
    }
}
