using UnityEngine;

/// <summary>
/// Base of every screen. OpenUI and CloseUI show and hide it; a Normal screen also holds UIManager's
/// opened-UI slot under its UITag while open (which hides the home screen and covers the map). Popups
/// and the HUD bars (the other display types) leave the slot alone.
/// </summary>
public class BasicUIController : MonoBehaviour
{
    public UITAG UITag;
    public UIDisplayType DisplayType;

    public virtual bool OpenUI()
    {
        gameObject.SetActive(true);
        if (DisplayType != UIDisplayType.Normal)
            return true;
        return Singleton<UIManager>.Instance.AddToOpenedUIStack(UITag);
    }

    public virtual bool CloseUI()
    {
        gameObject.SetActive(false);
        if (DisplayType != UIDisplayType.Normal)
            return true;
        return Singleton<UIManager>.Instance.RemoveFromOpenedUIStack(UITag);
    }
}
