using UnityEngine;

/// <summary>
/// The conch calls a ship of the player's choice: the conch is spent when the ship can come, and its
/// page opens.
/// </summary>
public class UIEventShipSelect : BasicUIController
{
    public void OnClickSelectShip(int shipType)
    {
        if (Singleton<ItemBagManager>.Instance.CheckItemQuantity(8) <= 0)
        {
            Singleton<ItemBagManager>.Instance.ItemNotEnough(8);
            return;
        }
        if (!Singleton<Player>.Instance._EventManager.NewShip((ShipEventType)shipType))
        {
            Singleton<UIManager>.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp).show(
                Singleton<TableManager>.Instance._LocalizationTextTable[2301].textDic[Singleton<Player>.Instance._CurrentLanguage]);
            return;
        }
        Singleton<ItemBagManager>.Instance.UpdateBag(8, -1);
        CloseUI();
        Singleton<EventViewManager>.Instance.OnClickShip();
    }

    public void OnClickClose()
    {
        CloseUI();
    }
}
