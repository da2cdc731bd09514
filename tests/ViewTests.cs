/*
 * Tests world views through simulated touches and elapsed time: windmill taps, ice mountain growth
 * from water, and camera pinch, drag and tap after a focus. Gestures go through PlayerLoop at
 * screen points derived from world positions with Camera.main.
 */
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

        // One tap at the windmill's screen point; level 1 yields 10 energy, level 3 yields 37.
        PlayerLoop.Tap(point.x, point.y, Frame);

        Assert.Equal(energy + 10, Data.Energy);
        Assert.Equal(10, Data.AchievementCounter[(int)AchievementCounter.Power_With_Love]);
        Assert.NotEmpty(Object.FindObjectsOfType<GainEffectIcon>());
        Assert.Equal(2f, Find<windmill>().GetComponent<Animator>().speed, 1);
        // 45 frames let the HUD energy text catch up with Data.Energy.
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

        // Water 600 on every height-0 tile plus 3.5 seconds raise the mountain from level 1 to 4.
        foreach (TileGround tile in Player.GetAllTileGround())
            if (tile._Height == 0) tile._TileGroundData._Water = 600;
        Wait(3.5f);

        Assert.Equal(4, ice.GetIceMountainLevel());
        Assert.True(ice.IceLevel4.activeSelf);
        Assert.False(ice.IceLevel1.activeSelf);
        Assert.Equal(GroundType.EGT_IceMountain_4, Player.GetTileByCoordinate(3, 10)._TileGroundData._CurrentGroundType);
    }

    [Fact]
    public void AfterAFocusTheFingersPanAndZoomBackToAFarTile()
    {
        Playing();
        Camera camera = Camera.main;
        camera.GetComponent<MoveCamera>().CameraFocus(Player.GetTileByCoordinate(4, 5).gameObject, 3.4f, 1);
        Wait(1.5f);
        Find<UIFunctionButton>().onClickWatering();
        TileGround far = Player.GetTileByCoordinate(12, 7);

        // Pinching from 1000 to 200 pixels apart zooms out to size 17, which still leaves tile
        // (12,7) past the right screen edge.
        PlayerLoop.Pinch(540, 960, 1000, 200, Frame);
        Assert.Equal(17, camera.orthographicSize, 2);
        Assert.True(camera.WorldToScreenPoint(far.transform.position).x > Screen.width);
        Vector3 start = camera.WorldToScreenPoint(Player.GetTileByCoordinate(8, 5).transform.position);
        Vector3 grabbed = camera.ScreenToWorldPoint(start);
        // A 700-pixel left drag keeps the grabbed world point under the finger, and the drag opens
        // no info panel.
        PlayerLoop.Drag(start.x, start.y, start.x - 700, start.y, Frame);
        Assert.Equal(grabbed.x, camera.ScreenToWorldPoint(new Vector3(start.x - 700, start.y)).x, 1);
        Assert.Null(Find<UIGroundInfoPanel>());

        TapTile(12, 7);
        Assert.Equal(far, Find<UIGroundInfoPanel>().tagetInfoTileGround);
        // Zoom is clamped: fully out stops at 24, fully in at 3.4, the size passed to CameraFocus.
        PlayerLoop.Pinch(540, 960, 2000, 10, Frame);
        Assert.Equal(24, camera.orthographicSize);
        PlayerLoop.Pinch(540, 960, 10, 2000, Frame);
        Assert.Equal(3.4f, camera.orthographicSize);
    }
}
