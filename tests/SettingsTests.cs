/*
 * Checks settings that must persist: the sound switches and the store link, the chosen language
 * and its translated labels, restoring a cloud save on a second data path, and the clean ending
 * with its rating prompt. Each persistence check changes a value, then restarts or starts on
 * another data folder and reads the value back.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SettingsTests : GameTest
{
    [Fact]
    public void ASwitchIsSavedAndStaysAfterARestart()
    {
        Playing();
        Find<UIHomeScreen>().onClickSetting();
        Find<UISetting>().onClickMusicSwitch();
        Find<UISetting>().onClickSESwitch();
        Assert.False(Data.isMusicOn);
        // Turning music off also stops the music source immediately.
        Assert.False(Find<AudioManager>().MusicSource.isPlaying);
        Find<UISetting>().onClickGooglePlay();
        Assert.StartsWith("market://", Application.OpenedURLs[Application.OpenedURLs.Count - 1]);

        Restart();

        Assert.False(Data.isMusicOn);
        Assert.False(Data.isSEOn);
        // The inform switch was not touched, so it stays on while the two changed switches stay
        // off.
        Assert.True(Data.isInformOn);
    }

    [Fact]
    public void TheChosenLanguageShowsItsTextsAndIsKept()
    {
        Playing();
        Find<UIHomeScreen>().onClickSetting();
        Assert.Equal("Settings", Find<UISetting>().title.text);
        Find<UISetting>().onClickChangeLang();
        Find<LanguageSelect>().OnClickLanguage((int)LanguageSelect.langType.German);

        Assert.Equal(SystemLanguage.German, Data.currentLanguage);
        Assert.Equal("Einstellungen", Find<UISetting>().title.text);
        Assert.Equal("Deutsch", Find<UISetting>().currentLanguage.text);
        Assert.Equal("Cloud-Speicher", Find<UISetting>().cloudSaveTitle.text);

        Restart();
        Find<UIHomeScreen>().onClickSetting();
        // After the restart the settings labels are still in German.
        Assert.Equal("Musik", Find<UISetting>().musicLabel.text);
    }

    [Fact]
    public void AnotherDeviceRestoresTheCloudSave()
    {
        Playing();
        Assert.True(Find<GameController>().CurrentAutoSave);
        Data.GameCoin = 42;
        // The save is followed by three frames before the loop is reset.
        Player.SaveRecord();
        Frames(3);
        PlayerLoop.Reset();

        string otherDevice = DataPath + "-other";
        // Pointing GAME_DATA_PATH at an empty folder makes the next start behave like a fresh
        // device, which then offers the cloud save.
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", otherDevice);
        try
        {
            Start();
            Wait(1);
            Assert.Equal("Restore your saved game from the cloud?", Find<TextPopUp>().content.text);
            Find<TextPopUp>().yesActionFunc();
            Wait(6);

            Assert.Equal(GameState.EGS_Gameplay, Find<GameController>().CurrentGameState);
            Assert.Equal(42, Data.GameCoin);
        }
        finally
        {
            PlayerLoop.Reset();
            // The second device's folder is deleted even if an assertion fails, so later tests do
            // not find a local save there.
            Directory.Delete(otherDevice, true);
        }
    }

    [Fact]
    public void TheCleanEndingClearsTheIslandAndAsksForARating()
    {
        Playing();
        TileGround tile = Player.GetTileByCoordinate(12, 7);
        tile._TileGroundData._Toxic = 4;
        // A toxic tile and a live tour-group event are set up so the clean ending has something to
        // clear.
        Player._EventManager._EventDataList.Add(new EventData { _Type = IslandEventType.TourGroup, _Ticks = 100 });
        Find<UIManager>().GetUIController<EndingLayout>(UITAG.Ending).OpenUI();

        Find<EndingLayout>().OnClean();

        Assert.True(Data.IsEnd);
        Assert.Equal(0, tile._TileGroundData._Toxic);
        // Cleaning marks the game as ended, sets toxic to 0, expires every event and opens the
        // rating popup.
        Assert.True(Player._EventManager._EventDataList.TrueForAll(data => data._Expired));
        Assert.Equal(UITAG.Rating, Find<UIManager>().CurrentOpenedNormalUI);
        Find<UIRatingPopUp>().onClickNever();
        // Choosing "never" records the game as rated and closes the popup.
        Assert.True(Data.HasRate);
        Assert.Null(Find<UIRatingPopUp>());
    }
}
