/*
 * Checks the ground info panel's rain and sun actions and the error codes that TileGround.Rain and
 * TileGround.Sun return. Rain costs energy, raises water up to a cap of 1000 and changes the
 * ground type. Sun lowers water. Each refusal leaves the tile unchanged and shows a message or
 * returns a code. LastMessage reads the text of the last "textMessage(Clone)" object found, which
 * the test treats as the newest message.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RainTests : GameTest
{
    static string LastMessage => Object.FindObjectsOfType<Text>().Last(text => text.gameObject.name == "textMessage(Clone)").text;

    [Fact]
    public void RainOnATappedGroundRaisesItsWaterForItsEnergyAndTheSunDriesIt()
    {
        Playing();
        Find<UIFunctionButton>().onClickWatering();
        Assert.Equal(ControlState.ECS_ControlRain, Find<GameController>().CurrentControlState);

        TapTile(12, 7);
        UIGroundInfoPanel panel = Find<UIGroundInfoPanel>();
        Assert.Equal(Player.GetTileByCoordinate(12, 7), panel.tagetInfoTileGround);
        Frames(1);
        Assert.Equal("100", panel.water.text);
        // The tile at (12, 7) starts with 100 water, and one rain on it costs 8000 energy.
        Assert.Equal("8000", panel.RainButtonText.text);

        int energy = Data.Energy;
        panel.OnClickRain();
        Assert.Equal(energy - 8000, Data.Energy);
        // One rain raises this tile from 100 to 300 water.
        Assert.Equal(300, panel.tagetInfoTileGround._TileGroundData._Water);

        Data.Energy = 100000;
        panel.OnClickRain();
        panel.OnClickRain();
        panel.OnClickRain();
        Assert.Equal(1000, panel.tagetInfoTileGround._TileGroundData._Water);
        panel.OnClickRain();
        // Water stops at 1000, so a further rain is refused with a message instead of being
        // clamped silently.
        Assert.Equal("The water is already at its highest.", LastMessage);

        Wait(2);
        Assert.Equal(GroundType.EGT_Forest_1, panel.tagetInfoTileGround._TileGroundData._CurrentGroundType);
        panel.OnClickSun();
        // One sun takes the water from 1000 to 999.
        Assert.Equal(999, panel.tagetInfoTileGround._TileGroundData._Water);

        Data.Energy = 0;
        panel.OnClickSun();
        Assert.Equal("Not enough energy.", LastMessage);
        // With no energy the sun is refused and the water stays at 999.
        Assert.Equal(999, panel.tagetInfoTileGround._TileGroundData._Water);
    }

    [Fact]
    public void RainAndSunRefuseWhatTheGroundCannotTake()
    {
        NewGame();
        TileGround tile = Player.GetTileByCoordinate(5, 5);
        // Sun returns WRONG_STATE until SunAvailable is set. After that, the tile's 0 water makes
        // it return LOWERBOUND.
        Assert.Equal(ERROR_CODE.WRONG_STATE, tile.Sun());
        Data.SunAvailable = true;
        Assert.Equal(ERROR_CODE.LOWERBOUND, tile.Sun());
        Data.Energy = 100;
        Assert.Equal(ERROR_CODE.ENERGY_NOT_ENOUGH, tile.Rain());
        Assert.Equal(0, tile._TileGroundData._Water);

        // Each effect is removed before the next check, so every call below meets only one reason
        // to refuse.
        tile.AddEffect(TileGroundEffectType.Hotel);
        Assert.Equal(ERROR_CODE.HOTEL_EFFECT, tile.Rain());
        tile.RemoveEffect(TileGroundEffectType.Hotel);
        tile.AddEffect(TileGroundEffectType.Reserve);
        Assert.Equal(ERROR_CODE.RESERVE, tile.Sun());
        tile.RemoveEffect(TileGroundEffectType.Reserve);
        tile._TileGroundData.IsCombineGround = true;
        Assert.Equal(ERROR_CODE.NOT_CENTER, tile.Rain());
    }
}
