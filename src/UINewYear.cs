/*
 * A New Year event panel. Opening it fills three localized labels and the red envelope count from
 * the item bag. Opening an envelope spends one, draws a reward from gacha pool 2 and plays a short
 * effect for it. With no envelopes, a text popup offers a purchase; its confirm callback either
 * trades game coin for one envelope or reports a shortfall on the same popup. OpenUI and both
 * button handlers end by calling UpdateUI, so the count label follows the bag.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UINewYear : BasicUIController
{
    public Image redEnvelopeIcon;
    public Image nianIcon;
    public Text redEnvelopeButtonText;
    public Text redEnvelopeQuantity;
    public Text redEnvelopeDescription;
    public Text nianDescription;
    public Animator RedEnvelopeIcon;

    /// <summary>
    /// Fills the localized texts in the current language and shows how many red envelopes the
    /// player holds.
    /// </summary>
    public void UpdateUI()
    {
        // Each text is chosen by a fixed entry id and then read from that entry's dictionary under
        // the player's current language.
        redEnvelopeButtonText.text =    
            Singleton<TableManager>.Instance._LocalizationTextTable[2146].textDic[Singleton<Player>.Instance._CurrentLanguage];
        nianDescription.text =  
            Singleton<TableManager>.Instance._LocalizationTextTable[2147].textDic[Singleton<Player>.Instance._CurrentLanguage];
        redEnvelopeDescription.text =   
            Singleton<TableManager>.Instance._LocalizationTextTable[2151].textDic[Singleton<Player>.Instance._CurrentLanguage];
        redEnvelopeQuantity.text = "x" + Singleton<ItemBagManager>.Instance.CheckItemQuantity((int)SolriRo.ItemId.RedEnvelope).ToString();
    }

    public override bool OpenUI()
    {
        // The base result is ignored and this override always returns true; texts are refreshed
        // only after the base has opened the panel.
        base.OpenUI();
        UpdateUI();
        return true;
    }

    public override bool CloseUI()
    {
        base.CloseUI();
        return true;
    }

    /// <summary>
    /// With at least one red envelope, one is spent before drawing from gacha pool 2. With none, a
    /// confirm popup offers to buy one for DiamondOfRedEnvelope.
    /// </summary>
    public void OnClickOpenRedEnvelope()
    {
        if (Singleton<ItemBagManager>.Instance.CheckItemQuantity((int)SolriRo.ItemId.RedEnvelope) > 0)
        {
            // The envelope is removed before the draw. The drawn item is passed on only to
            // DrawEffect for display here.
            Singleton<ItemBagManager>.Instance.UpdateBag((int)SolriRo.ItemId.RedEnvelope, -1);
            PlayerItem retItem = Singleton<GachaManager>.Instance.Draw(2);
            StartCoroutine(DrawEffect(retItem));
        }
        else
        {
            TextPopUp popup = Singleton<UIManager>.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp);
            popup.OpenUI();
            // Holds the red envelope's localized name, found through its item table NameID.
            string diamond = Singleton<TableManager>.Instance._LocalizationTextTable[Singleton<TableManager>.Instance._ItemTable[(int)SolriRo.ItemId.RedEnvelope].NameID].textDic[Singleton<Player>.Instance._CurrentLanguage];
            
            // The format string gets the price DiamondOfRedEnvelope as {0} and the item name as
            // {1}.
            string finaltext = string.Format(Singleton<TableManager>.Instance._LocalizationTextTable[2130].textDic[Singleton<Player>.Instance._CurrentLanguage],  
                Singleton<GlobalDefine>.Instance.DiamondOfRedEnvelope.ToString(), diamond);
            popup.show(finaltext, OnConfirmBuyRedEnvelope, null, true, false, true);
        }
        // In the purchase branch this runs before the player answers the popup, so
        // OnConfirmBuyRedEnvelope refreshes again on its own.
        UpdateUI();
    }

    public void OnClickOpenUI()
    {
        OpenUI();
    }

    public void OnClickCloseUI()
    {
        CloseUI();
    }

    IEnumerator DrawEffect(PlayerItem retItem)
    {
        // The half-second wait lets the "Open" animation play before the reward effect appears at
        // the icon's position.
        RedEnvelopeIcon.SetTrigger("Open");
        yield return new WaitForSeconds(0.5f);

        // A reward whose id is not in the item table gets no effect.
        if (Singleton<TableManager>.Instance._ItemTable.ContainsKey(retItem.id))
        {
            ItemTableData itemTable = Singleton<TableManager>.Instance._ItemTable[retItem.id];
            if (itemTable.FunctionType == ItemFunctionType.Diamond)
            {
                Singleton<UIManager>.Instance.PlayCoinEffect(RedEnvelopeIcon.gameObject.transform.position, retItem.quantity);
            }
            else if (itemTable.FunctionType == ItemFunctionType.Energy)
            {
                // The energy amount is divided by 1000 for the effect, so a quantity of 5000 is
                // shown as 5.
                Singleton<UIManager>.Instance.PlayEnergyEffect(RedEnvelopeIcon.gameObject.transform.position, retItem.quantity / 1000);
            }
            else
            {
                Singleton<UIManager>.Instance.PlayItemGainEffect(RedEnvelopeIcon.gameObject.transform.position, retItem.id);
            }
        }
    }

    public void OnConfirmBuyRedEnvelope()
    {
        // The check uses >=, so a balance equal to the price is enough: a price of 10 with 10 coin
        // leaves 0.
        if (Singleton<Player>.Instance._playerData.GameCoin >= Singleton<GlobalDefine>.Instance.DiamondOfRedEnvelope)
        {
            Singleton<ItemBagManager>.Instance.UpdateBag((int)SolriRo.ItemId.RedEnvelope, 1);
            Singleton<Player>.Instance.gainGameCoin(-Singleton<GlobalDefine>.Instance.DiamondOfRedEnvelope);
        }
        else
        {
            // The shortage message goes through a coroutine, so it is shown on the shared
            // TextPopUp only at the end of the frame, after this callback has returned.
            StartCoroutine(DiamondNotEnough());
        }
        UpdateUI();
    }

    public IEnumerator DiamondNotEnough()
    {
        yield return new WaitForEndOfFrame();
        Singleton<UIManager>.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp).show(
            Singleton<TableManager>.Instance._LocalizationTextTable[2029].textDic[Singleton<Player>.Instance._CurrentLanguage],
            null,
            null, true, true, true);
    }

}
