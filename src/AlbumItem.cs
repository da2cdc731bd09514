using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One thumbnail in the album. Its image loads only once the item has stopped moving and lies fully
/// on screen.
/// </summary>
public class AlbumItem : MonoBehaviour {

    /// <summary>
    ///     Sprite for pic when selected
    /// </summary>
    public Sprite selectBackground;
    /// <summary>
    ///     Sprite for pic when unselected
    /// </summary>
    public Sprite unSelectBackground;
    /// <summary>
    ///     Image component for using picture
    /// </summary>
    public Image pic;
    /// <summary>
    ///     Text component for coverText
    /// </summary>
    public Text coverText;
    /// <summary>
    ///     Object for showing pin
    /// </summary>
    public GameObject pin;
    /// <summary>
    ///     Component for attached background
    /// </summary>
    public Image background;

    /// <summary>
    ///     index of Picture when store in player
    /// </summary>
    public int index;
    /// <summary>
    ///     MonsterId for this pic
    /// </summary>
    int monsterId;

    bool checkVisible = false;
    float previousX;
    string path;

    Texture2D mainTexture;

    public void init(string path, bool isCover, int index, int monsterId)
    {
        this.index = index;
        this.monsterId = monsterId;
        this.path = path;
        setAsCover(isCover);
    }

    /// <summary>
    ///     OnClick Function for SetCover
    /// </summary>
    public void onClickSetCover()
    {
        Singleton<Player>.Instance.monsterIllustration[monsterId].coverIndex = index;
        UIAlbum albumUI = Singleton<UIManager>.Instance.GetUIController<UIAlbum>(UITAG.Album);
        albumUI.resetCurrentCover(this);
        setAsCover(true);
    }

    /// <summary>
    ///     Change pin and coverText depend on true/false
    /// </summary>
    /// <param name="isCover">
    ///     bool is this item cover picture
    /// </param>
    public void setAsCover(bool isCover)
    {
        if (isCover)
        {
            coverText.text = "Cover Photo";
        }
        else
        {
            coverText.text = string.Empty;
        }
        pin.SetActive(isCover);
    }

    /// <summary>
    ///     Change item's background between Select background and Unselect background depend on true/false
    /// </summary>
    /// <param name="isSelect">
    ///     bool is this item current select
    /// </param>
    public void setSelect(bool isSelect)
    {
        if (isSelect)
        {
            background.sprite = selectBackground;
        }
        else
        {
            background.sprite = unSelectBackground;
        }
    }

    /// <summary>
    ///     OnClick function for deleting this picture
    /// </summary>
    public void onClickDelete()
    {
        string folder = Application.persistentDataPath + "/SnapShot/";
        // The player's file list holds the index as a string, and the file name on disk is
        // monsterId_index.png, so both must keep that format.
        Singleton<Player>.Instance.monsterIllustration[monsterId].fileList.Remove(index.ToString());
        File.Delete(folder + monsterId + "_" + index + ".png");
        // DestroyImmediate takes the item off the screen in the same frame as the delete.
        DestroyImmediate(this.gameObject);
    }

    /// <summary>
    ///     OnClick function for this item
    /// </summary>
    public void onClickItemFunction()
    {
        UIAlbum albumUI = Singleton<UIManager>.Instance.GetUIController<UIAlbum>(UITAG.Album);
        // The set-cover button state depends on whether this item's index is the current
        // coverIndex.
        albumUI.setFunctionButton(index == Singleton<Player>.Instance.monsterIllustration[monsterId].coverIndex);
        albumUI.setGeneralButtons(true);
        albumUI.setCurrentSelect(this);
        albumUI.setCallback(onClickSetCover, onClickDelete, null, null, null);
    }

    public bool CheckIfVisible()
    {
        // Screen space with the origin at the bottom left; GetWorldCorners gives usable screen
        // positions only when the canvas renders in overlay mode.
        var covers = new Rect(0, 0, Screen.width, Screen.height);
        var imageBound = new Vector3[4];
        GetComponent<RectTransform>().GetWorldCorners(imageBound);

        // Check every corner
        var allVisible = true;
        foreach (var corner in imageBound) {
            if (!covers.Contains(corner)) {
                allVisible = false;
                break;
            }
        }
        return allVisible;
    }

    void Update()
    {
        if (checkVisible)
        {
            // The item counts as settled once its x position is the same across two frames in a
            // row, and only then is visibility checked.
            if (previousX == this.transform.position.x)
            {
                if (CheckIfVisible())
                {
                    // The file is read again each time the item settles in view; a texture still
                    // loaded and the sprite made from it are destroyed first.
                    if (mainTexture != null) { Destroy(pic.sprite); Destroy(mainTexture); }
                    mainTexture = LoadTexture(path);
                    Sprite t = null;
                    if (mainTexture != null)
                    {
                        t = Sprite.Create(mainTexture, new Rect(0, 0, mainTexture.width, mainTexture.height), new Vector2(0, 0), 100.0f, 0, SpriteMeshType.Tight);
                    }
                    pic.sprite = t;
                }
                else
                {
                    // When the item is out of view its texture is freed, but pic.sprite still
                    // holds the sprite made from it.
                    Destroy(mainTexture);
                }
                checkVisible = false;
            }
            else
            {
                previousX = this.transform.position.x;
            }
        }
        else
        {
            // Any horizontal move, such as scrolling, starts the settle-and-check cycle again.
            if(previousX != this.transform.position.x)
            {
                checkVisible = true;
            }
        }
    }

    public static Texture2D LoadTexture(string FilePath)
    {
        if (File.Exists(FilePath))
        {
            byte[] FileData;
            FileData = File.ReadAllBytes(FilePath);
            // The 2x2 size is only a placeholder; LoadImage resizes the texture to the PNG or JPG
            // it decodes, and it returns false when the data cannot be read.
            Texture2D Tex2D = new Texture2D(2, 2);
            if (Tex2D.LoadImage(FileData))
            {
                return Tex2D;
            }
        }
        return null;
    }
}
