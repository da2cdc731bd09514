/*
 * Shows a crafting panel for one item. The item's table entry points to a combination recipe,
 * whose ingredients fill reusable row objects and whose product name fills the title. On confirm,
 * every ingredient count in the bag is checked before any is taken. Then the ingredients are
 * removed, the product is added, the rows are rebuilt and the panel switches to a product view.
 * SetLayoutState keeps exactly one of the two layouts active, and opening the panel or confirming
 * the product view returns to the recipe layout. UpdateUI must run before OnClickConfirm, since
 * confirm reads the recipe id and ingredient list that UpdateUI stores.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
public class UICombinePanel : BasicUIController
{
    public GameObject gradientPrefab;
    public Transform gradientArea;
    public GameObject CompositionLayout;
    public GameObject ProductLayout;
    public Image product;
    public Text Title;
    public Text ProductTitle;
    /// <summary>
    /// Pooled row objects under gradientArea; UpdateUI reuses them in order and destroys any beyond
    /// the current recipe's ingredient count.
    /// </summary>
    List<GameObject> ObjectList = new List<GameObject>();
    /// <summary>
    /// Ingredient ids and quantities of the recipe last shown; OnClickConfirm checks and deducts
    /// from this list.
    /// </summary>
    List<PlayerItem> GradientList = new List<PlayerItem>();
    int objectCount;
    /// <summary>
    /// Item the panel was last filled for, kept so a confirm can rebuild the same recipe view.
    /// </summary>
    int itemID;
    int combineId;

    public override bool OpenUI()
    {
        SetLayoutState(true);

        return base.OpenUI();
    }

    public override bool CloseUI()
    {
        return base.CloseUI();
    }

    public void UpdateUI(int itemID)
    {
        this.itemID = itemID;
        // The item's param1 string holds the combination table key; int.Parse throws if it is not
        // an integer.
        int tableID = int.Parse(Singleton<TableManager>.Instance._ItemTable[itemID].param1);
        CombinationTableData combinationTableData = Singleton<TableManager>.Instance._CombinationTable[tableID];

        List<PlayerItem> items = combinationTableData.CombinationList;

        ItemTableData itemData = Singleton<TableManager>.Instance._ItemTable[combinationTableData.Product.id];

        Title.text = string.Format(Singleton<TableManager>.Instance._LocalizationTextTable[2188].textDic[Singleton<Player>.Instance._CurrentLanguage], Singleton<TableManager>.Instance._LocalizationTextTable[itemData.NameID].textDic[Singleton<Player>.Instance._CurrentLanguage]);

        combineId = combinationTableData.id;

        objectCount = 0;
        GradientList.Clear();
        for (int i = 0; i < items.Count; i++)
        {
            if (ObjectList.Count > i)
            {
                ObjectList[i].GetComponent<UICombineObject>().Init(items[i].id, items[i].quantity);
            }
            else
            {
                GameObject go = Instantiate(gradientPrefab, gradientArea);
                go.GetComponent<UICombineObject>().Init(items[i].id, items[i].quantity);
                ObjectList.Add(go);
            }
            objectCount++;
            GradientList.Add(items[i]);
        }

        // Walks backwards so RemoveAt does not shift the indices still to visit; e.g. four old
        // rows and two ingredients destroy row 3, then row 2.
        for (int i = ObjectList.Count - 1; i >= objectCount; i--)
        {
            Destroy(ObjectList[i]);
            ObjectList.RemoveAt(i);
        }
    }

    public void OnClickClose()
    {
        CloseUI();
    }

    public void OnClickConfirm()
    {
        // Every ingredient is checked before any is removed, so a shortage in the last one leaves
        // the bag untouched and reports only that item.
        for (int i = 0; i < GradientList.Count; i++)
        {
            if (Singleton<ItemBagManager>.Instance.CheckItemQuantity(GradientList[i].id) < GradientList[i].quantity)
            {
                Singleton<ItemBagManager>.Instance.ItemNotEnough(GradientList[i].id);
                return;
            }
        }

        for (int i = 0; i < GradientList.Count; i++)
        {
            Singleton<ItemBagManager>.Instance.UpdateBag(GradientList[i].id, -GradientList[i].quantity);
        }

        PlayerItem combinationItem = Singleton<TableManager>.Instance._CombinationTable[combineId].Product;
        Singleton<ItemBagManager>.Instance.UpdateBag(combinationItem.id, combinationItem.quantity);
        // Re-reads the same recipe so the rows show the updated state before the view switches to
        // the product.
        UpdateUI(itemID);
        CheckProduct(combinationItem.id);
    }

    public void CheckProduct(int productID)
    {
        ItemTableData itemData = Singleton<TableManager>.Instance._ItemTable[productID];

        product.sprite = ImageLoader.LoadItemImage(productID);
        ProductTitle.text = string.Format(Singleton<TableManager>.Instance._LocalizationTextTable[2197].textDic[Singleton<Player>.Instance._CurrentLanguage], Singleton<TableManager>.Instance._LocalizationTextTable[itemData.NameID].textDic[Singleton<Player>.Instance._CurrentLanguage]);

        SetLayoutState(false);
    }

    public void SetLayoutState(bool isComposition)
    {
        CompositionLayout.SetActive(isComposition);
        ProductLayout.SetActive(!isComposition);
    }

    public void OnClickConfirmProduct()
    {
        SetLayoutState(true);
    }
}
