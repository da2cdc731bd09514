using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One ingredient row of the combination panel: the item's icon and how many the bag holds of those
/// the recipe needs.
/// </summary>
public class UICombineObject : MonoBehaviour
{
    public Image Icon;
    public Text Count;

    public void Init(int itemID, int quantity)
    {
        Icon.sprite = ImageLoader.LoadItemImage(itemID);
        Count.text = Singleton<ItemBagManager>.Instance.CheckItemQuantity(itemID) + "/" + quantity;
    }
}
