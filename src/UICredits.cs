/*
 * Credits panel that only opens and closes through the base controller, always reporting success.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICredits : BasicUIController
{
    public override bool OpenUI()
    {
        base.OpenUI();

        return true;
    }

    public override bool CloseUI()
    {
        base.CloseUI();

        return true;
    }

    public void onCloseUI()
    {
        CloseUI();
    }
}
