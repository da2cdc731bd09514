using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SolriRo;

/// <summary>
/// Keeps the player's item bag and turns item use into game actions. UpdateBag is the single write
/// path: diamonds and energy go to the player's currencies, and every other id is stored in the
/// ItemBag dictionary, with a save and a currency refresh after each call. ExecuteItemFunction
/// dispatches on the item table's function type. Tool items only switch GameController into a
/// targeting mode and leave consumption to whatever handles the tap, while gifts, envelopes and DNA
/// recovery spend the item here. DNA recovery runs in two steps: DNARestoreIconClicked picks a
/// random valid tile and asks for confirmation, and OnConfirmRecover spends the item and spawns the
/// monster.
/// </summary>
public class ItemBagManager : Singleton<ItemBagManager>
{
    /// <summary>
    /// The id is expected to be a key in the item table. For bag items, a change that would leave a
    /// negative count is ignored without any message: holding 2, a quantity of -3 leaves 2. A new
    /// id is added only for a positive quantity. A count that drops to 0 keeps its key.
    /// </summary>
    public void UpdateBag(int id, int quantity)
    {
        var itemTable = TableManager.Instance._ItemTable[id];
        if (itemTable.FunctionType == ItemFunctionType.Diamond)//Diamond must have element 0 , no way to store on item bag
        {
            // The error is only logged; the negative amount is still passed to gainGameCoin.
            if (quantity < 0)
            {
                Debug.LogError("Get minus diamond form gacha , check for the situation");
            }
            Player.Instance.gainGameCoin(quantity);
        }
        else if (itemTable.FunctionType == ItemFunctionType.Energy)//Energy
        {
            if (quantity < 0)
            {
                Debug.LogError("Get minus diamond form gacha , check for the situation");
            }
            Player.Instance.gainEnergy(quantity);
        }
        else if (Player.Instance._playerData.ItemBag.ContainsKey(id))
        {
            if (Player.Instance._playerData.ItemBag[id] + quantity >= 0)
            {
                Player.Instance._playerData.ItemBag[id] += quantity;
            }
        }
        else
        {
            if (quantity > 0)
            {
                Player.Instance._playerData.ItemBag.Add(id, quantity);
            }
           
            
        }
        // Runs on every branch, including ignored changes, so each call saves the record and
        // refreshes both currency displays.
        Player.Instance.SaveRecord();
        UIManager.Instance.refreshCoin();
        UIManager.Instance.refreshEnergy();
    }
    /// <summary>
    /// Returns 0 for an id the bag has never held, so callers treat an unknown id as out of stock.
    /// </summary>
    public int CheckItemQuantity(int id)
    {
        if (Player.Instance._playerData.ItemBag.ContainsKey(id))
        {
            return Player.Instance._playerData.ItemBag[id];
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Moves the four per-tool inventory counters and the DNA storage into the item bag, through
    /// UpdateBag so that each move is saved. Each counter is zeroed only after its amount has been
    /// added.
    /// </summary>
    public void RecycleInventoryAmount()
    {

        if (Player.Instance._playerData.PoisonInvetory > 0)
        {
            UpdateBag((int)ItemId.Poison, Player.Instance._playerData.PoisonInvetory);
            Player.Instance._playerData.PoisonInvetory = 0;
        }

        if (Player.Instance._playerData.MeteorInvetory > 0)
        {
            UpdateBag((int)ItemId.Meteor, Player.Instance._playerData.MeteorInvetory);
            Player.Instance._playerData.MeteorInvetory = 0;
        }

        if (Player.Instance._playerData.CleanerInvetory > 0)
        {
            UpdateBag((int)ItemId.DNAclean, Player.Instance._playerData.CleanerInvetory);
            Player.Instance._playerData.CleanerInvetory = 0;
        }

        if (Player.Instance._playerData.DNAStoreInvetory > 0)
        {
            UpdateBag((int)ItemId.DNArestore, Player.Instance._playerData.DNAStoreInvetory);
            Player.Instance._playerData.DNAStoreInvetory = 0;
        }

        // DNAStorage is keyed by creature id. Each positive entry becomes the DNARecover item for
        // that creature.
        foreach (var id in Player.Instance._playerData.DNAStorage)
        {
            if (id.Value > 0)
            {
                int itemid = ItemBagManager.Instance.TranslateCreatureToItem(id.Key);
                if (itemid != -1)
                {
                    UpdateBag(ItemBagManager.Instance.TranslateCreatureToItem(id.Key), id.Value);
                }
            }
        }

        // The storage is cleared as a whole, so entries with a zero count or no matching item are
        // dropped without any conversion.
        Player.Instance._playerData.DNAStorage.Clear();
    }

    /// <summary>
    /// Does a linear scan for the first DNARecover item whose param1 parses to the creature id, and
    /// returns -1 if there is none. The &amp;&amp; means param1 is parsed only on DNARecover rows.
    /// </summary>
    public int TranslateCreatureToItem(int monID)
    {
        foreach (var item in TableManager.Instance._ItemTable)
        {
            if (item.Value.FunctionType == ItemFunctionType.DNARecover && int.Parse(item.Value.param1) == monID)
            {
                return item.Key;
            }
        }

        return -1;
    }

    public void ExecuteItemFunction(int itemId)
    {
        var item = TableManager.Instance._ItemTable[itemId];
        switch (item.FunctionType)
        {
            // The four tool cases below check a fixed ItemId rather than itemId. Each closes the
            // bag, sets a control state, sets monster touch colliders and redraws the visible
            // grid, but none of them decrements the bag.
            case ItemFunctionType.Poison:
                if (ItemBagManager.Instance.CheckItemQuantity((int)ItemId.Poison) > 0)
                {
                    UIManager.Instance.GetUIController<UIItemBag>(UITAG.ItemBag).CloseUI();
                    GameController.Instance.CurrentControlState = ControlState.ECS_Poison;
                    MonsterViewManager.Instance.SetMonsterTouchColliderEnable(true);
                    int CameraPosX = (int)(Camera.main.transform.position.x / 1.49f);
                    int CameraPosY = (int)(Camera.main.transform.position.y / 1.71f);
                    UIManager.Instance.worldMapGrid.DisplayVisibleGrid(CameraPosX, CameraPosY, false);
                    UIManager.Instance.HideHomeScreen(true, false, true);

                }
                else
                {
                    ItemNotEnough(itemId);
                }
                break;
            case ItemFunctionType.Meteor:
                if (ItemBagManager.Instance.CheckItemQuantity((int)ItemId.Meteor) > 0)
                {
                    UIManager.Instance.GetUIController<UIItemBag>(UITAG.ItemBag).CloseUI();
                    // In this state, a tap on the hotel is handled by HotelView, which spends the
                    // meteor.
                    GameController.Instance.CurrentControlState = ControlState.ECS_ControlMeteor;
                    MonsterViewManager.Instance.SetMonsterTouchColliderEnable(false);

                    int CameraPosX = (int)(Camera.main.transform.position.x / 1.49f);
                    int CameraPosY = (int)(Camera.main.transform.position.y / 1.71f);
                    UIManager.Instance.worldMapGrid.DisplayVisibleGrid(CameraPosX, CameraPosY, true);
                    UIManager.Instance.HideHomeScreen(true, false, true);
                }
                else
                {
                    ItemNotEnough(itemId);
                }
                break;

            case ItemFunctionType.Cleaner:
                if (ItemBagManager.Instance.CheckItemQuantity((int)ItemId.DNAclean) > 0)
                {
                    UIManager.Instance.GetUIController<UIItemBag>(UITAG.ItemBag).CloseUI();
                    GameController.Instance.CurrentControlState = ControlState.ECS_ControlCleaner;
                    MonsterViewManager.Instance.SetMonsterTouchColliderEnable(false);
                    int CameraPosX = (int)(Camera.main.transform.position.x / 1.49f);
                    int CameraPosY = (int)(Camera.main.transform.position.y / 1.71f);
                    UIManager.Instance.worldMapGrid.DisplayVisibleGrid(CameraPosX, CameraPosY, true);
                    UIManager.Instance.HideHomeScreen(true, false, true);
                }
                else
                {
                    ItemNotEnough(itemId);
                }
                break;
            case ItemFunctionType.DNARestore:
                if (ItemBagManager.Instance.CheckItemQuantity((int)ItemId.DNArestore) > 0)
                {
                    UIManager.Instance.GetUIController<UIItemBag>(UITAG.ItemBag).CloseUI();
                    GameController.Instance.CurrentControlState = ControlState.ECS_ControlStoreDNA;
                    MonsterViewManager.Instance.SetMonsterTouchColliderEnable(true);
                    int CameraPosX = (int)(Camera.main.transform.position.x / 1.49f);
                    int CameraPosY = (int)(Camera.main.transform.position.y / 1.71f);
                    UIManager.Instance.worldMapGrid.DisplayVisibleGrid(CameraPosX, CameraPosY,false);
                    UIManager.Instance.HideHomeScreen(true, false, true);
                }
                else
                {
                    ItemNotEnough(itemId);
                }
                break;
            case ItemFunctionType.DNARecover:
                // No item is spent here; the confirm popup's callback, OnConfirmRecover, takes
                // one. param1 holds the creature id.
                if (ItemBagManager.Instance.CheckItemQuantity(itemId) > 0)
                {
                    DNARestoreIconClicked(int.Parse(TableManager.Instance._ItemTable[itemId].param1));
                }
                else
                {
                    ItemNotEnough(itemId);
                }
                break;
            case ItemFunctionType.FireWorks:
                if (ItemBagManager.Instance.CheckItemQuantity(itemId) > 0)
                {
                    var UIbag = UIManager.Instance.GetUIController<UIItemBag>(UITAG.ItemBag);
                    UIbag.CloseUI();
                    GameController.Instance.CurrentControlState = ControlState.ECS_Fireworks;
                    // ControlParameter carries the item id into the targeting mode, so the tap
                    // handler knows which firework to use.
                    GameController.Instance.ControlParameter = itemId;
                    MonsterViewManager.Instance.SetMonsterTouchColliderEnable(false);

                    int CameraPosX = (int)(Camera.main.transform.position.x / 1.49f);
                    int CameraPosY = (int)(Camera.main.transform.position.y / 1.71f);
                    UIManager.Instance.worldMapGrid.DisplayVisibleGrid(CameraPosX, CameraPosY, true);
                    UIManager.Instance.HideHomeScreen(true, false, true);
                }
                else
                {
                    ItemNotEnough(itemId);
                }
                break;
            case ItemFunctionType.RedEnvelope:
                if (ItemBagManager.Instance.CheckItemQuantity((int)ItemId.RedEnvelope) > 0)
                {
                    // The envelope is spent before the draw, while the Xmas gift below draws first
                    // and then spends.
                    ItemBagManager.Instance.UpdateBag((int)ItemId.RedEnvelope, -1);
                    var gachaItem = GachaManager.Instance.Draw(2);
                    StartCoroutine(DrawEffect(gachaItem.id,gachaItem.quantity));
                }
                else
                {
                    ItemNotEnough(itemId);
                }
                break;
			case ItemFunctionType.Conch:
				if(ItemBagManager.Instance.CheckItemQuantity(itemId) > 0 )
				{
					UIManager.Instance.GetUIController<UIItemBag>(UITAG.ItemBag).CloseUI();
					UIManager.Instance.GetUIController<UIEventShipSelect>(UITAG.EventSelect).OpenUI();
				}
				else
				{
					ItemNotEnough(itemId);
				}
				break;
            case ItemFunctionType.XmasGift:
                if(ItemBagManager.Instance.CheckItemQuantity(itemId) > 0)
                {
                    var gachaItem = GachaManager.Instance.Draw(GlobalDefine.Instance.XmasGiftProbabilityTableID);
                    ItemBagManager.Instance.UpdateBag(itemId, -1);
                    StartCoroutine(DrawEffect(gachaItem.id, gachaItem.quantity));
                }
                else
                {
                    ItemNotEnough(itemId);
                }
                break;
            case ItemFunctionType.XmasSouls:
                if (CheckItemQuantity(itemId) > 0)
                {
                    var UIbag = UIManager.Instance.GetUIController<UIItemBag>(UITAG.ItemBag);
                    UIbag.CloseUI();
                    GameController.Instance.CurrentControlState = ControlState.ECS_UseGhost;
                    GameController.Instance.ControlParameter = itemId;
                    MonsterViewManager.Instance.SetMonsterTouchColliderEnable(false);

                    int CameraPosX = (int)(Camera.main.transform.position.x / 1.49f);
                    int CameraPosY = (int)(Camera.main.transform.position.y / 1.71f);
                    UIManager.Instance.worldMapGrid.DisplayVisibleGrid(CameraPosX, CameraPosY, true);
                    UIManager.Instance.HideHomeScreen(true, false, true);
                }
                else
                {
                    ItemNotEnough(itemId);
                }
                break;
            case ItemFunctionType.Decoration:
			// Both decoration types close the whole open UI stack rather than only the bag, then
			// enter placement for itemId.
			case ItemFunctionType.XmasDecoration:
				if (CheckItemQuantity(itemId) > 0)
                {
                    UIManager.Instance.CloseCurrentOpenedUIStack();
                    DecorationViewManager.Instance.OnDrawDecoration(itemId);
                }
                else
                {
                    ItemNotEnough(itemId);
                }
                break;
            // This case has no stock check; it opens the combination panel for this item.
            case ItemFunctionType.CombinationBook:
                UIManager.Instance.CloseCurrentOpenedUIStack();
                UIManager.Instance.GetUIController<UICombinePanel>(UITAG.UICombination).OpenUI();
                UIManager.Instance.GetUIController<UICombinePanel>(UITAG.UICombination).UpdateUI(item.id);
                break;
        }
        //update bag UI
        UIManager.Instance.GetUIController<UIItemBag>(UITAG.ItemBag).UpdateUI();
        UIManager.Instance.GetUIController<UIItemBag>(UITAG.ItemBag).UpdateAmount();
    }

    /// <summary>
    /// Finds a tile the creature could live on and shows either a confirm popup or a cannot-restore
    /// popup. An unknown monID leaves restorable false.
    /// </summary>
    public void DNARestoreIconClicked(int monID)
    {
        //check restorable grounds
        TileGround targetTile = null;
        bool restorable = false;

        var monData = TableManager.Instance.GetMonsterTableByID(monID);
        if (monData != null)
        {
            // The tile list is shuffled, so the first qualifying tile is a random one among all
            // valid tiles.
            foreach (var tile in GlobalDefine.ShuffleList(Player.Instance.GetAllTileGround()))
            {
                int restFood = tile.GetRestFoodOnGround();
                var tableManager = TableManager.Instance;//for reduce long code
                // Remaining food must be strictly greater than the creature's Food: with Food 3, a
                // tile with 3 left fails and one with 4 qualifies. The height check is inclusive
                // at both ends, and the ground type indexes GroundCondition.
                if ((monData.Food < restFood) && !tile.HasMonster(monID) && monData.HeightLowerBound <= tile._Height && monData.HeightUpperBound >= tile._Height && monData.GroundCondition[(int)tile._TileGroundData._CurrentGroundType])
                {
                    restorable = true;
                    targetTile = tile;
                    break;
                }
            }
        }

        if (restorable)
        {
            TextPopUp popup = UIManager.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp);

            popup.OpenUI();
            var tableManager = TableManager.Instance;//for reduce long code
            // Localization entry 2098 is filled with the creature's name stored at 1000 + monID,
            // e.g. monID 7 reads entry 1007.
            string displayText = string.Format(tableManager._LocalizationTextTable[2098].textDic[Player.Instance._CurrentLanguage], tableManager._LocalizationTextTable[1000 + monID].textDic[Player.Instance._CurrentLanguage]);
            // The lambda captures the chosen tile, so confirming spawns on that tile even if the
            // map has changed in the meantime.
            popup.show(displayText, () => { OnConfirmRecover(targetTile, monID); }, null, true, false, true);

        }
        else
        {
            TextPopUp popup = UIManager.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp);

            popup.OpenUI();
            var tableManager = TableManager.Instance;//for reduce long code
            string displayText = string.Format(tableManager._LocalizationTextTable[2099].textDic[Player.Instance._CurrentLanguage], tableManager._LocalizationTextTable[1000 + monID].textDic[Player.Instance._CurrentLanguage]);
            popup.show(displayText, null, null, true, true, true);

        }
    }

    /// <summary>
    /// Looks up the item again and checks its stock at confirm time, because the popup may have
    /// stayed open while the bag changed. One item is spent before the monster is created.
    /// </summary>
    public void OnConfirmRecover(TileGround targetTile,int targetID)
    {
        int itemId = ItemBagManager.Instance.TranslateCreatureToItem(targetID);

        if (itemId == -1)
        {
            Debug.LogError("Creature To Item = -1 , Something Went Wrong");
            return;
        }

        if (ItemBagManager.Instance.CheckItemQuantity(itemId) > 0)
        {
            ItemBagManager.Instance.UpdateBag(itemId, -1);

            var newMon = MonsterData.CreateWithID(targetID, targetTile);

            // The view index is taken before the monster is added to the tile's list.
            newMon._ViewIndex = targetTile.GetMonsterViewIndex(newMon);

            targetTile._TileGroundData._monsters.Add(newMon);
            AnalyticsManager.Instance.LogEvent(AnalyticsEventCategory.Shop, "BuyRecover", string.Empty,
                Player.Instance._playerData.GameCoin);
			MonsterViewManager.Instance.SetMonsterViewDirty();

            //if monster is ape, set ape ground effect
            if (targetID == (int)MonsterId.Ape)
            {
                var nearGrounds = targetTile.GetNearGrounds();
                foreach (var near in nearGrounds)
                {
                    near.AddEffect(TileGroundEffectType.Ape);
                }
                targetTile.AddEffect(TileGroundEffectType.Ape);
                EventData apeEvent = new EventData();
                apeEvent._Type = IslandEventType.Ape;
                apeEvent.Coordinate_x = targetTile._CoorX;
                apeEvent.Coordinate_y = targetTile._CoorY;
                Player.Instance._EventManager._EventDataList.Add(apeEvent);
            }
			// SkinCondition is offset by one from the view index, so index 0 never counts; with
			// index 2, SkinCondition[1] == 1 increments Stylist.
			if (newMon._ViewIndex > 0 && newMon._MonsterTableData.SkinCondition[newMon._ViewIndex - 1] == 1)
			{
				Player.Instance._playerData.AchievementCounter[(int)AchievementCounter.Stylist]++;
			}
			//check achi
			Player.Instance.achievementChecker(AchievementCounter.Stylist);
            StartCoroutine(FocusNewMonster(newMon));
        }
    }

    /// <summary>
    /// Waits 0.3 s before looking up the view of the new monster, whose view set was marked dirty
    /// just before. It then shows a love emotion, focuses the camera on it and plays the recover
    /// effect. The bag closes even when no AnimalReaction is found.
    /// </summary>
    IEnumerator FocusNewMonster(MonsterData monData)
    {
        yield return new WaitForSeconds(0.3f);
        var view = MonsterViewManager.Instance.GetMonsterViewByMonsterData(monData);

        var reaction = view.GetComponentInChildren<AnimalReaction>();
        if (reaction != null)
        {
            //call reaction function and effect
            reaction.ShowEmotion(EmotionType.Love);
            Camera.main.GetComponent<MoveCamera>().CameraFocus(reaction.EmotionRoot,3.4f,1f);
            EventViewManager.Instance.onPerformDNARecoverEffect(reaction.EmotionRoot);

        }
        UIManager.Instance.GetUIController<UIItemBag>(UITAG.ItemBag).CloseUI();
    }

    /// <summary>
    /// Plays the bag icon's "Open" animation and, after 0.5 s, the gain effect for the drawn id at
    /// the icon's position. Ids missing from the item table get the animation only.
    /// </summary>
    IEnumerator DrawEffect(int id,int quantity)
    {
        Animator ItemIconAnim = UIManager.Instance.GetUIController<UIItemBag>(UITAG.ItemBag).infoPanel.ItemIconAnim;
        ItemIconAnim.SetTrigger("Open");
        yield return new WaitForSeconds(0.5f);
		if (TableManager.Instance._ItemTable.ContainsKey(id))
		{
			var item = TableManager.Instance._ItemTable[id];
            UIManager.Instance.PlayItemGainEffect(ItemIconAnim.gameObject.transform.position,id);
		}
	}

    public void ItemNotEnough(int itemId)
    {
        var popup = UIManager.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp);
        popup.OpenUI();
        // The item's localized name, found through its NameID, is inserted into the format string
        // at localization entry 2150.
        string desText = TableManager.Instance._LocalizationTextTable[TableManager.Instance._ItemTable[itemId].NameID].textDic[Player.Instance._CurrentLanguage];
        popup.show(string.Format(TableManager.Instance._LocalizationTextTable[2150].textDic[Player.Instance._CurrentLanguage], desText), null, null, true, true, true);
    }
	/// <summary>
	/// Waits 0.5 s, then starts decoration placement for itemID.
	/// </summary>
	IEnumerator delayToDrawXmasTree(int itemID)
	{
        yield return new WaitForSeconds(0.5f);
        DecorationViewManager.Instance.OnDrawDecoration(itemID);
    }

}
