/*
 * Keeps one Image child per page and gives the selected page SelectDotImage and every other page
 * DotImage.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPageViewDot : MonoBehaviour {
    public Sprite DotImage;
    public Sprite SelectDotImage;

    public int PageCount;
    public int CurrentPageCount;

    /// <summary>
    /// Deletes dots beyond count, or adds new Image objects with DotImage under this transform. It
    /// then applies the selection again using CurrentPageCount.
    /// </summary>
    public void SetPageCount(int count)
    {
        if (this.gameObject.transform.childCount > count)
        {
            int index = 0;
            foreach (Image dot in this.gameObject.GetComponentsInChildren<Image>())
            {
                index++;
                if (index > count)
                {
                    Destroy(dot.gameObject);
                }
            }
        }else if(this.gameObject.transform.childCount < count)
        {
            for (int i = this.gameObject.transform.childCount; i < count; i++)
            {
                GameObject NewObj = new GameObject(); //Create the GameObject
                Image image = NewObj.AddComponent<Image>(); //Add the Image Component script
                image.sprite = DotImage;
                NewObj.GetComponent<RectTransform>().SetParent(this.transform);
                NewObj.SetActive(true);
            }
        }
        PageCount = count;
        selectPage(CurrentPageCount);
    }

    /// <summary>
    /// Numbers the Images found under this object from 1, in hierarchy order. A page of 0 or one
    /// past the last dot leaves every dot unselected.
    /// </summary>
    public void selectPage(int page)
    {
        int index = 0;
        foreach (Image dot in this.gameObject.GetComponentsInChildren<Image>())
        {
            index++;
            if(index == page)
            {
                dot.sprite = SelectDotImage;
            }
            else
            {
                dot.sprite = DotImage;
            }
        }
    }
}
