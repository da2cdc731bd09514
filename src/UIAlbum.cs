using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The album of one creature's photos: an AlbumItem for each file of its fileList. Selecting a photo
/// shows the buttons that act on it (set as cover, delete) through the callbacks the item gives.
/// </summary>
public class UIAlbum : BasicUIController
{
    public GameObject AlbumItemPrefab;
    public Transform Content;
    public GameObject SetCoverButton;
    public GameObject GeneralButtons;

    private int monsterId;
    private AlbumItem currentSelect;
    private List<AlbumItem> items = new List<AlbumItem>();
    private Action[] callbacks = new Action[5];

    public void setMonsterId(string id)
    {
        monsterId = int.Parse(id);
    }

    public override bool OpenUI()
    {
        bool result = base.OpenUI();
        foreach (AlbumItem item in items)
        {
            if (item != null)
                Destroy(item.gameObject);
        }
        items.Clear();
        currentSelect = null;
        MonsterIllustrationData data = Singleton<Player>.Instance.monsterIllustration[monsterId];
        string folder = Application.persistentDataPath + "/SnapShot/";
        foreach (string file in data.fileList)
        {
            int index = int.Parse(file);
            AlbumItem item = Instantiate(AlbumItemPrefab, Content).GetComponent<AlbumItem>();
            item.init(folder + monsterId + "_" + index + ".png", index == data.coverIndex, index, monsterId);
            items.Add(item);
        }
        setGeneralButtons(false);
        return result;
    }

    /// <summary>
    /// The set-cover button is offered only for a photo that is not the cover.
    /// </summary>
    public void setFunctionButton(bool isCover)
    {
        SetCoverButton.SetActive(!isCover);
    }

    public void setGeneralButtons(bool visible)
    {
        GeneralButtons.SetActive(visible);
    }

    public void setCurrentSelect(AlbumItem item)
    {
        if (currentSelect != null)
            currentSelect.setSelect(false);
        currentSelect = item;
        item.setSelect(true);
    }

    public void setCallback(Action first, Action second, Action third, Action fourth, Action fifth)
    {
        callbacks = new Action[] { first, second, third, fourth, fifth };
    }

    /// <summary>
    /// The new cover is marked; every other photo loses the mark, and the field guide shows it.
    /// </summary>
    public void resetCurrentCover(AlbumItem cover)
    {
        foreach (AlbumItem item in items)
        {
            if (item != null && item != cover)
                item.setAsCover(false);
        }
        setFunctionButton(true);
        Singleton<UIManager>.Instance.GetUIController<UIIllustration>(UITAG.Illustration).reloadPic();
    }

    public void OnClickSetCover()
    {
        if (callbacks[0] != null)
            callbacks[0]();
    }

    public void OnClickDelete()
    {
        if (callbacks[1] == null || currentSelect == null)
            return;
        callbacks[1]();
        items.Remove(currentSelect);
        currentSelect = null;
        setGeneralButtons(false);
        Singleton<UIManager>.Instance.GetUIController<UIIllustration>(UITAG.Illustration).reloadPic();
    }
}
