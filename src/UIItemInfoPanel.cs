/*
 * Detail panel for the selected bag item. SetItemID stores the id, then fills the icon, the
 * localized name and description, and the use button. OnClickItemFunction hands the stored id to
 * ItemBagManager, so SetItemID must have run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIItemInfoPanel : MonoBehaviour
{
	public Image icon;
	public Text intro;
	public Text useButtonText;
	public Text itemName;
	public GameObject useButton;
	public Animator ItemIconAnim;
	private int itemId;

	public void SetItemID(int id, Sprite sp)
	{
		itemId = id;
		UpdateUI(sp);
	}

	public void UpdateUI(Sprite sp)
	{
		icon.sprite = sp;
		itemName.text = string.Empty;
		if (TableManager.Instance._ItemTable[itemId].FunctionType == ItemFunctionType.DNARecover)
		{
			// For DNA recovery items, param1 is parsed as a monster id, and that monster's
			// localized name (key 1000 plus id) fills the {0} slot of the item's name text.
			string monsterName = TableManager.Instance._LocalizationTextTable[1000 + TableManager.Instance._MonsterTable[int.Parse(TableManager.Instance._ItemTable[itemId].param1)].id].textDic[Player.Instance._CurrentLanguage];
			itemName.text = string.Format(TableManager.Instance._LocalizationTextTable[TableManager.Instance._ItemTable[itemId].NameID].textDic[Player.Instance._CurrentLanguage], monsterName);
		}
		else
		{
			itemName.text = TableManager.Instance._LocalizationTextTable[TableManager.Instance._ItemTable[itemId].NameID].textDic[Player.Instance._CurrentLanguage];
		}
		// IntroID is stored as text and parsed into a localization key, so a non-numeric value
		// throws here.
		intro.text = TableManager.Instance._LocalizationTextTable[int.Parse(TableManager.Instance._ItemTable[itemId].IntroID)].textDic[Player.Instance._CurrentLanguage];
		// Items of function None have nothing to run, so the use button is hidden.
		if (TableManager.Instance._ItemTable[itemId].FunctionType == ItemFunctionType.None)
		{
			useButton.SetActive(false);
		}
		else
		{
			useButton.SetActive(true);
		}
	}

	public void OnClickItemFunction()
	{
		ItemBagManager.Instance.ExecuteItemFunction(itemId);
	}
}
