/*
 * Shows a popup for one received item: Show finds the item's table row by id, loads its icon
 * sprite from the ItemIcon resources folder, writes the quantity after an "x", then opens the
 * panel. Confirming closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIItemGetPopup : BasicUIController
{
    public Text Title;
    public Image Icon;
    public Text RewardCount;


    public void Show(PlayerItem item)
    {
        ItemTableData itemData = Singleton<TableManager>.Instance._ItemTable[item.id];

        //show icon
        Sprite _iconSprite = Resources.Load<Sprite>("ItemIcon/" + itemData.ImageName);
        Icon.sprite = _iconSprite;
        //show amount
        RewardCount.text = "x" + item.quantity.ToString();

        OpenUI();
    }

    public override bool OpenUI()
    {
        return base.OpenUI();
    }

    public override bool CloseUI()
    {
        return base.CloseUI();
    }

    public void OnClickConfirm()
    {
        CloseUI();
    }

}
