/*
 * Shows one item's icon and quantity. Both are read from the item table and the player's ItemBag
 * by id, so the id must be present in both.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIItemBagIcon : MonoBehaviour
{
	public Image icon;
	public Text quantity;
	public Sprite EmptySprite;
	private int itemID;

	public void SetItemID(int ID)
	{
		itemID = ID;
		UpdateUI(ID);
	}

	public void UpdateUI(int ID)
	{
		//set sprite
		
		ItemTableData item = TableManager.Instance._ItemTable[ID];
		Sprite sprite = Resources.Load<Sprite>("ItemIcon/" + item.ImageName);
		if (sprite != null)
		{
			icon.sprite = sprite;
		}
		else
		{
			// A missing image falls back to the NotFound icon, so the slot is never left without a
			// sprite.
			icon.sprite = Resources.Load<Sprite>("ItemIcon/NotFound");
		}
		// For example, a quantity of 3 shows "x3".
		quantity.text = "x" + Player.Instance._playerData.ItemBag[ID].ToString();
	}

	public void UpdateQuantity(int ID)
	{
		quantity.text = "x" + Player.Instance._playerData.ItemBag[ID].ToString();
	}

	public void SetMonsterState(MonsterState state)
	{
		// Loads "ItemIcon/Icon_" followed by the item's image name, and keeps the current sprite
		// if nothing is found.
		string resURL = string.Format("ItemIcon/Icon_{0:000}", TableManager.Instance._ItemTable[itemID].ImageName);
		Sprite icon = Resources.Load<Sprite>(resURL);
		if (icon) this.icon.sprite = icon;
	}
}
