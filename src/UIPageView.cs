/*
 * Pages a ScrollRect made of GridLayoutGroup pages under its content. SetMaxPage sets the number
 * of pages and the content size, and AddItem puts items on a page numbered from 1. MoveToPage sets
 * a target that Update eases the content toward. ClickDown stops the easing and starts timing the
 * touch. ClickUp then chooses the current page or a neighbouring one from how far the content was
 * dragged, with a smaller threshold for short touches. The page dots are kept in step, numbered
 * from 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPageView : MonoBehaviour
{
    public ScrollRect scrollview;
    public GameObject gridPrototype;
    public List<GridLayoutGroup> pages = new List<GridLayoutGroup>();
    public UIPageViewDot pageDots;

    /// <summary>
    /// A page index starting from 0; MoveToPage always stores it clamped into 0..MaxPage-1.
    /// </summary>
    private int _currentPage = 0;
    public int MaxPage = 0;
    private int ItemCountPerPage;
    private Vector3 ContentTarget = Vector2.zero;
    private bool AutoMovePage = false;

    private bool Touched = false;
    private float TouchDeltatime = 0;


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (Touched)
        {
            TouchDeltatime += Time.deltaTime;
        }

        if (AutoMovePage)
        {
            // Each frame moves one sixth of the remaining distance: new = (5 × pos + target) / 6.
            // From 0 toward -600 this gives -100, then about -183. The pace depends on the frame
            // rate.
            scrollview.content.localPosition = scrollview.content.localPosition * 5f + ContentTarget;
            scrollview.content.localPosition /= 6;

            // Snaps onto the target once within one unit, so the easing, which would never arrive
            // exactly, stops.
            if(Vector3.Distance(scrollview.content.localPosition, ContentTarget) < 1f)
            {
                scrollview.content.localPosition = ContentTarget;
                AutoMovePage = false;
            }
        }
	}

    /// <summary>
    /// Grows or trims the content's children to maxPage. It then rebuilds pages from the
    /// GridLayoutGroups under the content, in hierarchy order. The content is sized to maxPage
    /// viewports along the scroll axis: a 600-wide viewport with 3 pages gives a content width of
    /// 1800. Dot 1 is then selected, whatever the current page is.
    /// </summary>
    public void SetMaxPage(int maxPage)
    {
        MaxPage = maxPage;

        if (scrollview.content.childCount > maxPage)
        {
            int count = 0;
            foreach (GridLayoutGroup grid in scrollview.content.GetComponentsInChildren<GridLayoutGroup>())
            {
                if (count >= maxPage) Destroy(grid.gameObject);
                count++;
            }
        }
        else if (scrollview.content.childCount < maxPage)
        {
            for (int i = scrollview.content.childCount; i < maxPage; i++)
            {
                GameObject gridO = Instantiate(gridPrototype.gameObject, scrollview.content.transform);
            }
        }

        pages.Clear();
        foreach(GridLayoutGroup grid in scrollview.content.GetComponentsInChildren<GridLayoutGroup>())
        {
            pages.Add(grid);
        }

        if (scrollview.vertical)
        {
            scrollview.content.sizeDelta = new Vector2(scrollview.viewport.rect.size.x, scrollview.viewport.rect.size.y * maxPage);
        }
        else
        {
            scrollview.content.sizeDelta = new Vector2(scrollview.viewport.rect.size.x * maxPage, scrollview.viewport.rect.size.y);
        }

        

        pageDots.SetPageCount(maxPage);
        pageDots.selectPage(1);        
    }

    public void AddItem(int page, GameObject item)
    {
        // Pages are numbered from 1 here; items for a page that does not exist are ignored.
        if (pages.Count < page) return;

        item.transform.SetParent(pages[page - 1].transform);
        // SetParent keeps the item's world transform by default, which can change its local scale,
        // so the scale is set back to one.
        item.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// The target offset is negative along x for horizontal scrolling and positive along y for
    /// vertical scrolling. For example, page 2 with a 600-wide viewport targets x = -1200. The dots
    /// are given page + 1 because they count from 1.
    /// </summary>
    public void MoveToPage(int page)
    {
        if (page < 0) page = 0;
        if (page >= MaxPage) page = MaxPage - 1;

        if (scrollview.horizontal)
            ContentTarget = new Vector3(scrollview.viewport.sizeDelta.x * - page, scrollview.content.localPosition.y);
        else
            ContentTarget = new Vector3(scrollview.content.localPosition.x, scrollview.viewport.sizeDelta.y * page);

        AutoMovePage = true;
        Debug.Log(ContentTarget);
        pageDots.selectPage(page + 1);
        _currentPage = page;
    }

    public void ClickDown()
    {
        AutoMovePage = false;
        Touched = true;
        TouchDeltatime = 0;
    }

    /// <summary>
    /// movedDistance is the current page's resting offset minus the content's actual position. A
    /// release within 1 second needs only a twelfth of the viewport; a longer hold needs a quarter.
    /// For example, with width 600 on page 1 (rest at -600) and the content at -700, the distance
    /// is 100, which is more than 50, so the view goes to page 2. MoveToPage clamps the result.
    /// </summary>
    public void ClickUp()
    {
        int targetPage = _currentPage;

        if(TouchDeltatime < 1)
        {
            Debug.Log("Speed");
            if (scrollview.horizontal)
            {
                float movedDistance = scrollview.viewport.sizeDelta.x * -_currentPage - scrollview.content.localPosition.x;
                if (movedDistance > scrollview.viewport.sizeDelta.x / 12f) targetPage = _currentPage + 1;
                else if (movedDistance < -scrollview.viewport.sizeDelta.x / 12f) targetPage = _currentPage - 1;
            }
            else if (scrollview.vertical)
            {
                float movedDistance = scrollview.viewport.sizeDelta.y * _currentPage - scrollview.content.localPosition.y;
                if (movedDistance > scrollview.viewport.sizeDelta.y / 12f) targetPage = _currentPage + 1;
                else if (movedDistance < -scrollview.viewport.sizeDelta.y / 12f) targetPage = _currentPage - 1;
            }
        }
        else
        {
            Debug.Log("slow");
            if (scrollview.horizontal)
            {
                float movedDistance = scrollview.viewport.sizeDelta.x * -_currentPage - scrollview.content.localPosition.x;
                if (movedDistance > scrollview.viewport.sizeDelta.x / 4f) targetPage = _currentPage + 1;
                else if (movedDistance < -scrollview.viewport.sizeDelta.x / 4f) targetPage = _currentPage - 1;
            }
            else if (scrollview.vertical)
            {
                float movedDistance = scrollview.viewport.sizeDelta.y * _currentPage - scrollview.content.localPosition.y;
                if (movedDistance > scrollview.viewport.sizeDelta.y / 4f) targetPage = _currentPage + 1;
                else if (movedDistance < -scrollview.viewport.sizeDelta.y / 4f) targetPage = _currentPage - 1;
            }
        }

        Touched = false;
        TouchDeltatime = 0;
        MoveToPage(targetPage);
    }
}
