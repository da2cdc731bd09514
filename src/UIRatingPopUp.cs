/*
 * A rating prompt. Rate opens an external market link and sets HasRate. Never sets the same flag
 * without opening anything. Later only closes and leaves the flag unset. All three buttons close
 * the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRatingPopUp : BasicUIController
{
    public Text title;
    public Text description;
    public Text rateNowTitle;
    public Text rateLaterTitle;
    public Text neverRateTitle;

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

    public void onClickRate()
    {
        Application.OpenURL("market://details?id=com.lanratra.desertopia");
        Singleton<Player>.Instance._playerData.HasRate = true;
        onCloseUI();
    }

    public void onClickLater()
    {
        onCloseUI();
    }

    public void onClickNever()
    {
        Singleton<Player>.Instance._playerData.HasRate = true;
        onCloseUI();
    }
}
