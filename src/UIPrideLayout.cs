/*
 * Panel that, each time it opens, rebuilds its page view with three pages and jumps to the first
 * page.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPrideLayout : BasicUIController
{
    public UIPageView pageview;

    public override bool OpenUI()
    {
        base.OpenUI();
        UpdateUI();
        return true;
    }

    public override bool CloseUI()
    {
        base.CloseUI();
        return true;
    }

    public void UpdateUI()
    {
        int page = 3;

        pageview.SetMaxPage(page);
        // MoveToPage counts from 0, so page 0 is the first page, and dot 1 is highlighted.
        pageview.MoveToPage(0);
    }

    public void OnClickClose()
    {
        CloseUI();
    }
}
