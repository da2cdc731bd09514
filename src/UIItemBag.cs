/*
 * Rebuilds the item bag grid from the player's ItemBag on every OpenUI, fifteen icons to a page.
 * Entries with keys above 9000 or a quantity of zero or less are left out of both the page count
 * and the grid. Clicking an icon opens the shared info panel with that item's id and current
 * sprite. UpdateAmount then rewrites each icon's quantity text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIItemBag : BasicUIController
{
	public UIPageView pageview;
	public GameObject itemBagObject;
	public UIItemInfoPanel infoPanel;
	public Text Title;
	private bool isInit = false;
	private const int IconPerPage = 15;

	private Dictionary<int, GameObject> _icons = new Dictionary<int, GameObject>();

	public void UpdateUI()
	{
		int NoneItemCount = 0;
		// Icons of bag entries from the last build are destroyed before _icons is cleared, so each
		// open starts with an empty grid.
		foreach (KeyValuePair<int,int> entry in Player.Instance._playerData.ItemBag)
		{
			if (_icons.ContainsKey(entry.Key))
			{
				Destroy(_icons[entry.Key]);
			}
		}
		_icons.Clear();
		foreach (KeyValuePair<int, int> entry in Player.Instance._playerData.ItemBag)
		{
			if (entry.Key > 9000)
			{
				++NoneItemCount;
				continue;
			}
			else if (entry.Value <= 0)
			{
				++NoneItemCount;
				continue;
			}
		}
		
		TableManager tm = TableManager.Instance;
		// For example, 20 bag entries with 3 skipped leaves 17 shown items, which gives 1 full
		// page plus a remainder, so 2 pages.
		int totalItem = Player.Instance._playerData.ItemBag.Count - NoneItemCount;
		int totalPage = totalItem / IconPerPage;
		if (totalItem % IconPerPage != 0)
		{
			totalPage++;
		}
		pageview.SetMaxPage(totalPage);
		// i rises only for items actually shown, so hidden entries leave no gaps in the pages.
		int i = 0;
		
		foreach (KeyValuePair<int,int> entry in Player.Instance._playerData.ItemBag)
		{
			if (entry.Value <= 0)
			{
				if (_icons.ContainsKey(entry.Key))
				{
					Destroy(_icons[entry.Key]);
					_icons.Remove(entry.Key);
				}
				continue;
			}
			if (entry.Key > 9000)
			{
				continue;
			}
			GameObject iconObject = null;
			if (!_icons.ContainsKey(entry.Key))
			{
				if (entry.Value > 0)
				{
					iconObject = Instantiate(itemBagObject);
					pageview.AddItem(i / IconPerPage + 1, iconObject);
					Button iconButton = iconObject.GetComponent<Button>();

					iconObject.GetComponent<UIItemBagIcon>().SetItemID(entry.Key);
					if (tm._ItemTable[entry.Key].FunctionType == ItemFunctionType.DNARecover)
					{
						// For DNA recovery items, param1 holds a monster id, and that monster's
						// field guide state is passed to the icon.
						iconObject.GetComponent<UIItemBagIcon>().SetMonsterState(Player.Instance.monsterIllustration[int.Parse(tm._ItemTable[entry.Key].param1)].currentState);
					}
					// entry and iconObject are fresh each iteration, so each button reports its
					// own item.
					iconButton.onClick.AddListener(() => { IconClicked(entry.Key, iconObject.GetComponent<UIItemBagIcon>().icon.sprite); });
					_icons.Add(entry.Key, iconObject);
				}
			}
			else
			{
				if (entry.Value > 0)
				{
					iconObject = _icons[entry.Key];
				}
				
			}
			i++;
		}
	}

	public void UpdateAmount()
	{
		foreach (KeyValuePair<int, GameObject> entry in _icons)
		{
			entry.Value.GetComponent<UIItemBagIcon>().UpdateQuantity(entry.Key);
		}
	}

	public override bool OpenUI()
	{
		base.OpenUI();
		infoPanel.gameObject.SetActive(false);
		UpdateUI();
		UpdateAmount();
		return true;
	}

	public override bool CloseUI()
	{
		base.CloseUI();
		return true;
	}

	public void IconClicked(int id, Sprite sp)
	{
		if (!infoPanel.gameObject.activeSelf)
		{
			infoPanel.gameObject.SetActive(true);
		}
		infoPanel.SetItemID(id, sp);
	}

	public void OnClickCloseUI()
	{
		CloseUI();
	}
}
