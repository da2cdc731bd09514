/*
 * Checks the camera and the album. A photo of a creature is saved as a file named by creature ID
 * and index, added to that creature's file list, and marks the creature as discovered. The album
 * can change the cover, delete a photo together with its file, and swap thumbnails as they move.
 * The group photo is written to a temporary file, shared and counted. CreatureOnTheIsland must run
 * first so the creature has a view on screen for the camera to capture.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PhotoTests : GameTest
{
    void CreatureOnTheIsland()
    {
        Playing();
        TileGround tile = CreatureOn(10, 2, 3);
        // Marking the creature views dirty and waiting two seconds builds the creature's view
        // before any photo is taken.
        Singleton<MonsterViewManager>.Instance.SetMonsterViewDirty();
        Wait(2);
    }

    void Shoot()
    {
        Find<UIHomeScreen>().onClickCamera();
        Assert.Equal(ControlState.ECS_Snapshot, Find<GameController>().CurrentControlState);
        Find<UICameraLayoutControllr>().OnClickShot();
    }

    /// <summary>
    /// Photos of creature 3 are stored as "3_&lt;index&gt;.png" under the SnapShot folder of the
    /// data path.
    /// </summary>
    string PhotoFile(int index) => Path.Combine(DataPath, "SnapShot", "3_" + index + ".png");

    [Fact]
    public void APhotoOfACreatureGoesToItsAlbumAndDiscoversIt()
    {
        CreatureOnTheIsland();
        Assert.Equal(MonsterState.Appear, Player.monsterIllustration[3].currentState);

        Shoot();

        Assert.True(File.Exists(PhotoFile(0)));
        Assert.Equal(new[] { "0" }, Player.monsterIllustration[3].fileList);
        Assert.Equal(MonsterState.Discover, Player.monsterIllustration[3].currentState);
        Assert.Equal(1, Data.AchievementCounter[(int)AchievementCounter.Photographer]);
        Assert.Equal(ControlState.ECS_None, Find<GameController>().CurrentControlState);

        Find<UIHomeScreen>().onClickIllustration();
        Frames(2);
        Find<UIIllustration>().IconClicked(3);
        // The full picture is expected to be as wide as the screen.
        Assert.Equal(Screen.width, Find<UIIllustration>().Picture.sprite.texture.width);
        Find<UIIllustration>().onClickUIAlbum();
        AlbumItem item = Object.FindObjectsOfType<AlbumItem>().Single();
        // Moving the album item and waiting a few frames makes it load a different sprite. Unity's
        // bool conversion on the old texture then shows that the old one was destroyed, not left
        // in memory.
        item.transform.position = new Vector3(500, 900, 0);
        Frames(3);
        Sprite shown = item.pic.sprite;
        item.transform.position = new Vector3(540, 900, 0);
        Frames(3);
        Assert.NotSame(shown, item.pic.sprite);
        Assert.False(shown.texture);
    }

    [Fact]
    public void TheAlbumSetsTheCoverAndDeletesAPhotoWithItsFile()
    {
        CreatureOnTheIsland();
        Shoot();
        Shoot();
        Assert.Equal(new[] { "0", "1" }, Player.monsterIllustration[3].fileList);
        Assert.Equal(0, Player.monsterIllustration[3].coverIndex);
        Find<UIHomeScreen>().onClickIllustration();
        Frames(2);
        Find<UIIllustration>().IconClicked(3);
        Find<UIIllustration>().onClickUIAlbum();
        AlbumItem[] items = Object.FindObjectsOfType<AlbumItem>();
        AlbumItem second = items.Single(item => item.index == 1);

        second.onClickItemFunction();
        Find<UIAlbum>().OnClickSetCover();
        Assert.Equal(1, Player.monsterIllustration[3].coverIndex);
        // Setting photo 1 as the cover hides the pin on photo 0, so only one item shows the cover
        // pin.
        Assert.False(items.Single(item => item.index == 0).pin.activeSelf);

        second.onClickItemFunction();
        Find<UIAlbum>().OnClickDelete();
        Assert.False(File.Exists(PhotoFile(1)));
        Assert.True(File.Exists(PhotoFile(0)));
        // Deleting removes only the selected photo's file and its entry. Photo 0 and its file
        // stay.
        Assert.Equal(new[] { "0" }, Player.monsterIllustration[3].fileList);
    }

    [Fact]
    public void TheGroupPhotoIsSharedAndCounted()
    {
        CreatureOnTheIsland();
        Find<UIHomeScreen>().onClickIllustration();
        Find<UIIllustration>().GroupShot();
        Wait(1);

        string shot = Path.Combine(DataPath, "SnapShot", "temp.png");
        // The group photo is written to temp.png, that path is handed to the Android share call,
        // and the file must decode as an image.
        Assert.Contains(shot, AndroidJavaObject.Shared);
        Assert.True(new Texture2D(2, 2).LoadImage(File.ReadAllBytes(shot)));
        Assert.Equal(1, Data.AchievementCounter[(int)AchievementCounter.Anchorperson]);
    }
}
