using UnityEngine;
using Xunit;

public class ViewTests : GameTest
{
    [Fact]
    public void ATapOnTheWindmillGivesItsLevelsEnergy()
    {
        Playing();
        Wait(1);
        int energy = Data.Energy;
        Vector3 point = Camera.main.WorldToScreenPoint(Find<windmill>().transform.position);

        PlayerLoop.Tap(point.x, point.y, Frame);

        Assert.Equal(energy + 10, Data.Energy);
        Assert.Equal(10, Data.AchievementCounter[(int)AchievementCounter.Power_With_Love]);
        Assert.NotEmpty(Object.FindObjectsOfType<GainEffectIcon>());
        Assert.Equal(2f, Find<windmill>().GetComponent<Animator>().speed, 1);
        Frames(45);
        Assert.Equal(Data.Energy.ToString(), Find<UIHomeScreen>()._EnergyText.text);

        Data.WindmillLevel = 3;
        energy = Data.Energy;
        PlayerLoop.Tap(point.x, point.y, Frame);
        Assert.Equal(energy + 37, Data.Energy);
    }

    [Fact]
    public void TheIceMountainGrowsWithTheWaterOfTheLowestGrounds()
    {
        Playing();
        IceMountainView ice = Find<IceMountainView>();
        Assert.Equal(1, ice.GetIceMountainLevel());

        foreach (TileGround tile in Player.GetAllTileGround())
            if (tile._Height == 0) tile._TileGroundData._Water = 600;
        Wait(3.5f);

        Assert.Equal(4, ice.GetIceMountainLevel());
        Assert.True(ice.IceLevel4.activeSelf);
        Assert.False(ice.IceLevel1.activeSelf);
        Assert.Equal(GroundType.EGT_IceMountain_4, Player.GetTileByCoordinate(3, 10)._TileGroundData._CurrentGroundType);
    }
}
