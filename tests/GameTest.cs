using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Starts the game as the host does (MainScene on a new object) on a data folder of its own, runs its
/// frames, and fails the test on any exception the game logs.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected const float Frame = 1f / 30f;
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    readonly List<string> exceptions = new List<string>();

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", DataPath);
        Environment.SetEnvironmentVariable("GAME_CLOUD_PATH", Path.Combine(DataPath, "cloud"));
        PlayerLoop.Reset();
        Application.logMessageReceived += OnLog;
    }

    void OnLog(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Exception) exceptions.Add(condition + "\n" + stackTrace);
    }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        PlayerLoop.Reset();
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", null);
        Environment.SetEnvironmentVariable("GAME_CLOUD_PATH", null);
        if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
        Assert.Empty(exceptions);
    }

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    protected static Player Player => Find<Player>();
    protected static PlayerData Data => Find<Player>()._playerData;
    protected static void Frames(int n) { for (int i = 0; i < n; i++) PlayerLoop.Frame(Frame); }
    protected static void Wait(float seconds) => PlayerLoop.Run(seconds, Frame);

    protected static void Start() => new GameObject("MainScene").AddComponent<MainScene>();

    /// <summary>A new game up to Gameplay: no cloud restore, the opening skipped, the tutorial closed.</summary>
    protected static void NewGame(Action beforeFirstFrame = null)
    {
        Start();
        beforeFirstFrame?.Invoke();
        Wait(1);
        Find<TextPopUp>().noActionFunc();
        Frames(2);
        Find<UIManager>().OnClickSkip();
        Frames(2);
        Find<UIInformation>().OnClickClose();
        Frames(1);
        Find<TextPopUp>().yesActionFunc();
        Frames(2);
    }

    /// <summary>A new game with the day's reward taken.</summary>
    protected static void Playing()
    {
        NewGame();
        Find<UIDailyRewards>().OnClickConfirm();
    }

    /// <summary>A ground raised to water rank 2, a grassland at the heights of the map's middle, its food up to date.</summary>
    protected static TileGround Grassland(int x, int y)
    {
        TileGround tile = Player.GetTileByCoordinate(x, y);
        tile._TileGroundData._Water = 100;
        tile.changeGround();
        tile.FoodUpdate();
        return tile;
    }

    /// <summary>A grassland with a creature of that kind on it.</summary>
    protected static TileGround CreatureOn(int x, int y, int id)
    {
        TileGround tile = Grassland(x, y);
        tile._TileGroundData._monsters.Add(MonsterData.CreateWithID(id, tile));
        return tile;
    }

    /// <summary>The app quits and starts again on the same data folder, up to Gameplay.</summary>
    protected static void Restart()
    {
        PlayerLoop.Quit();
        PlayerLoop.Reset();
        Start();
        Wait(6);
    }

    /// <summary>A tap on the screen point over a tile's center.</summary>
    protected static void TapTile(int x, int y)
    {
        Vector3 point = Camera.main.WorldToScreenPoint(Player.GetTileByCoordinate(x, y).transform.position);
        PlayerLoop.Tap(point.x, point.y, Frame);
    }
}
