/*
 * Shows the player's stock of three decoration items and lets them buy one when they have none.
 * OnEnable labels all three buttons with localization entry 2012, and Update rewrites the three
 * counts every frame from the item bag. Clicking a button whose item count is zero opens a
 * TextPopUp showing the cost. Its Yes callback checks the coin balance and either adds one item to
 * the bag and deducts the cost, or starts delayToWarn to show a warning half a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIXmasObjectPage : MonoBehaviour 
{
	/// <summary>
	/// Each count label and its button are tied to one item ID, 9906, 9907 or 9908, and the same ID
	/// is used in Update, the click handler and the purchase callback.
	/// </summary>
	public Text XmasTreeCount;
	public Text XmasRainForestTreeCount;
	public Text XmasFlowerCount;
	public Text XmasTreeButtonText;
	public Text XmasRainForestTreeButtonText;
	public Text XmasFlowerButtonText;
	// Use this for initialization
	void Start () 
	{
		
	}
	
	/// <summary>
	/// Runs every time the page is enabled, so the labels pick up a language change made while it
	/// was hidden.
	/// </summary>
	void OnEnable () 
	{
		TableManager table = Singleton<TableManager>.Instance;
		XmasTreeButtonText.text = table._LocalizationTextTable[2012].textDic[Singleton<Player>.Instance._CurrentLanguage];
		XmasRainForestTreeButtonText.text = table._LocalizationTextTable[2012].textDic[Singleton<Player>.Instance._CurrentLanguage];
		XmasFlowerButtonText.text = table._LocalizationTextTable[2012].textDic[Singleton<Player>.Instance._CurrentLanguage];
	}
	void Update () 
	{
		// A quantity of zero or less is shown as x 0; otherwise the bag is queried a second time
		// to build the text.
		if(Singleton<ItemBagManager>.Instance.CheckItemQuantity(9906) > 0)
		{
			XmasTreeCount.text = "x " + Singleton<ItemBagManager>.Instance.CheckItemQuantity(9906).ToString();
		}
		else
		{
			XmasTreeCount.text = "x 0";
		}
		if(Singleton<ItemBagManager>.Instance.CheckItemQuantity(9907) > 0)
		{
			XmasRainForestTreeCount.text = "x " + Singleton<ItemBagManager>.Instance.CheckItemQuantity(9907).ToString();
		}
		else
		{
			XmasRainForestTreeCount.text = "x 0";
		}
		if(Singleton<ItemBagManager>.Instance.CheckItemQuantity(9908) > 0)
		{
			XmasFlowerCount.text = "x " + Singleton<ItemBagManager>.Instance.CheckItemQuantity(9908).ToString();
		}
		else
		{
			XmasFlowerCount.text = "x 0";
		}
	}

    public void OnClickXmasTree()
    {
        // With stock on hand the click does nothing; only an empty stock leads to the purchase
        // popup.
        if (Singleton<ItemBagManager>.Instance.CheckItemQuantity(9906) > 0)
        {
        }
        else
        {
            int CostGold = Singleton<GlobalDefine>.Instance.XmasForestTreeCost;
			// The cost fills the placeholder of localization entry 2130, and
			// YesForCostToForestTree runs only if the player accepts the popup.
			string WarningTips = string.Format(Singleton<TableManager>.Instance._LocalizationTextTable[2130].textDic[Singleton<Player>.Instance._CurrentLanguage],CostGold.ToString());
		    Singleton<UIManager>.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp).show(WarningTips, YesForCostToForestTree,null, true, false, true);
        }
    }
	public void OnClickXmasRainForestTree()
    {
        if (Singleton<ItemBagManager>.Instance.CheckItemQuantity(9907) > 0)
        {
        }
        else
        {
            int CostGold = Singleton<GlobalDefine>.Instance.XmasRainForestTreeCost;
			string WarningTips = string.Format(Singleton<TableManager>.Instance._LocalizationTextTable[2130].textDic[Singleton<Player>.Instance._CurrentLanguage],CostGold.ToString());
		    Singleton<UIManager>.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp).show(WarningTips, YesForCostToRainForestTree,null, true, false, true);
        }
    }
	public void OnClickXmasFlower()
    {
        if (Singleton<ItemBagManager>.Instance.CheckItemQuantity(9908) > 0)
        {
        }
        else
        {
            int CostGold = Singleton<GlobalDefine>.Instance.XmasFlowerCost;
			string WarningTips = string.Format(Singleton<TableManager>.Instance._LocalizationTextTable[2130].textDic[Singleton<Player>.Instance._CurrentLanguage],CostGold.ToString());
		    Singleton<UIManager>.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp).show(WarningTips, YesForCostToFlower,null, true, false, true);
        }
    }
	private void YesForCostToRainForestTree()
	{
		// Requires a positive balance that also covers the cost, so with 0 coins even a cost of 0
		// fails; a cost of 50 with 50 coins buys one item and leaves 0.
		if(Singleton<Player>.Instance._playerData.GameCoin>0 && Singleton<Player>.Instance._playerData.GameCoin >= Singleton<GlobalDefine>.Instance.XmasRainForestTreeCost)
        {
            Singleton<ItemBagManager>.Instance.UpdateBag(9907, 1);
            Singleton<Player>.Instance.gainGameCoin(- Singleton<GlobalDefine>.Instance.XmasRainForestTreeCost);
        }
        else
        {
			// The warning is deferred through a coroutine on this component, so it appears only if
			// the page stays active through the 0.5 second wait.
			StartCoroutine(delayToWarn());
        }
	}
	private void YesForCostToFlower()
	{
		// Same balance check and order as the other purchase callbacks, applied to the flower item
		// and its cost.
		if(Singleton<Player>.Instance._playerData.GameCoin>0 && Singleton<Player>.Instance._playerData.GameCoin >= Singleton<GlobalDefine>.Instance.XmasFlowerCost)
        {
            Singleton<ItemBagManager>.Instance.UpdateBag(9908, 1);
            Singleton<Player>.Instance.gainGameCoin(- Singleton<GlobalDefine>.Instance.XmasFlowerCost);
        }
        else
        {
			StartCoroutine(delayToWarn());
        }
	}
	private void YesForCostToForestTree()
	{
		// Same balance check and order as the other purchase callbacks, applied to the forest tree
		// item and its cost.
		if(Singleton<Player>.Instance._playerData.GameCoin>0 && Singleton<Player>.Instance._playerData.GameCoin >= Singleton<GlobalDefine>.Instance.XmasForestTreeCost)
        {
            Singleton<ItemBagManager>.Instance.UpdateBag(9906, 1);
            Singleton<Player>.Instance.gainGameCoin(- Singleton<GlobalDefine>.Instance.XmasForestTreeCost);
        }
        else
        {
			StartCoroutine(delayToWarn());
        }
	}
	/// <summary>
	/// Waits 0.5 seconds, then asks DecorationViewManager to draw the decoration for the given item
	/// ID.
	/// </summary>
	private IEnumerator delayToDrawXmasTree(int itemID)
    {
        yield return new WaitForSeconds(0.5f);
        Singleton<DecorationViewManager>.Instance.OnDrawDecoration(itemID);
    }
    /// <summary>
    /// Waits 0.5 seconds of scaled time, then shows the entry 2029 text that BuyHotelBack also
    /// shows when the player's coins fall short.
    /// </summary>
    private IEnumerator delayToWarn()
    {
        yield return new WaitForSeconds(0.5f);
    	Singleton<UIManager>.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp).show(Singleton<TableManager>.Instance._LocalizationTextTable[2029].textDic[Singleton<Player>.Instance._CurrentLanguage], null, null, true, true, true);
    }
}
