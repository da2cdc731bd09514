/*
 * Maps an item id to its sprite by reading the item's image name from the item table and loading
 * it from Resources under ItemIcon/. If that fails, it falls back to the NotFound sprite and logs
 * an error.
 */
using UnityEngine;

public static class ImageLoader {
    const string ItemImagePath = "ItemIcon/";
    public static Sprite LoadItemImage(int itemId)
    {
        ItemTableData itemData = Singleton<TableManager>.Instance._ItemTable[itemId];

        Sprite image = Resources.Load<Sprite>(ItemImagePath + itemData.ImageName);

        if(image == null)
        {
            image = Resources.Load<Sprite>(ItemImagePath+"NotFound");
            Debug.LogError("Unable to Get Image : " + itemData.ImageName);
        }

        return image;
    }
}
