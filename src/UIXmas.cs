/*
 * Christmas event panel; each time it opens, it sets its page view to five pages and moves to the
 * first page.
 */
using UnityEngine;

public class UIXmas : BasicUIController
{
    public UIPageView pageview;

    public override bool OpenUI()
    {
        int _maxpage = 5;
        pageview.SetMaxPage(_maxpage);
        pageview.MoveToPage(0);

        return base.OpenUI();
    }

    public override bool CloseUI()
    {
        return base.CloseUI();
    }

    public void OnClickClose()
    {
        CloseUI();
    }
}
