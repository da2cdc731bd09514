/*
 * Shows the player's recovery items as paged monster icons and, when one is picked, revives that
 * monster on a fitting island tile. OpenUI rebuilds the icons through UpdateIcons, which reads the
 * item bag through TranslateToItem and places one icon for each monster with a positive count. A
 * click runs IconClicked, which looks for a suitable tile and opens a popup. Confirming the popup
 * calls OnConfirmRecover, which spends one item, adds the monster to the tile and starts
 * FocusNewMonster. That coroutine closes this window after a short wait.
 */
using UnityEngine;
using UnityEngine.UI;
using Stores;
using Firebase.Analytics;
using System.Collections;
using System.Collections.Generic;
public class UIRecoverSelect : BasicUIController
{
    public UIPageView pageview;
    public GameObject IllustrationIconObject;
    /// <summary>
    /// Page capacity, used both for the page count and for picking the page of each icon.
    /// </summary>
    const int IconPerPage = 18;
    /// <summary>
    /// Maps a running icon index from 0 upward to its icon object, so UpdateIcons can destroy the
    /// icons by index.
    /// </summary>
    Dictionary<int,GameObject> _icons = new Dictionary<int,GameObject>();
    public UnityEngine.UI.Text TitleText;

    void OnEnable()
    {
        var table = TableManager.Instance;
        TitleText.text = table._LocalizationTextTable[2001].textDic[Player.Instance._CurrentLanguage];
    }

    // Update is called once per frame
    void Update ()
    {
        
    }

    public override bool OpenUI()
    {
        AnalyticsManager.Instance.gaV4.LogScreen("Select Monster");
        base.OpenUI();
        UpdateIcons();
        return true;
    }

    //檢查目前有的玩家的復生
    // key = creature id value = number
    public Dictionary<int,int> TranslateToItem()
    {
        // Maps each monster ID, read from the item's param1, to the quantity held. Dictionary.Add
        // throws if two recovery items share a param1, and int.Parse throws if param1 is not
        // numeric.
        Dictionary<int,int>result = new Dictionary<int,int>();
        foreach (var item in Player.Instance._playerData.ItemBag) 
        {
            if(TableManager.Instance._ItemTable[item.Key].FunctionType == ItemFunctionType.DNARecover)
            {
                result.Add(int.Parse(TableManager.Instance._ItemTable[item.Key].param1),item.Value);
            }

        }
        return result;
    }

    public void UpdateIcons()
    {
        // Keys run from 0 to Count-1 because they come from iconcount, so indexing by i reaches
        // every icon.
        for(int i=0;i<_icons.Count;i++)
        {
            Destroy(_icons[i]);
        }
        _icons.Clear();


        Dictionary<int, int> data = TranslateToItem();       
        int noZeroCount = 0;
        //可復生的怪物有幾個
        foreach (var item in data)
        {
            if(item.Value>0)
                noZeroCount++;
        }
        // Integer division rounds down. For example, 40 monsters give 40/18 = 2, and the remainder
        // of 4 adds a third page below.
        int maxPage = noZeroCount / IconPerPage;
        //沒有可以復生的怪物
        if (noZeroCount == 0)
        {
            // Returning here skips SetMaxPage, so the page view keeps its previous page count.
            return;
        }
        //最後一頁不足18個
        if (noZeroCount % IconPerPage!=0)
        {
            maxPage++;
        }
        pageview.SetMaxPage(maxPage);

        //找出全部復生卡
        int iconcount =0;
        foreach (var item in data)
        {          
            if(item.Value>0)
            {
                GameObject icon = null;
                //新的Icon 建立
                if(!_icons.ContainsKey(iconcount))
                {
                    icon = Instantiate<GameObject>(IllustrationIconObject);                            
                    // Pages start at 1. Icon index 17 goes to page 1 and index 18 to page 2.
                    pageview.AddItem((iconcount/IconPerPage)+1,icon);
                    Button button = icon.GetComponent<Button>();
                    // The lambda captures the current entry's key, so each button revives its own
                    // monster.
                    button.onClick.AddListener(()=>{IconClicked(item.Key);});
                    icon.GetComponent<UIRecoverSelectIcon>().SetMonsterByID(item.Key);
                    icon.GetComponent<UIRecoverSelectIcon>().SetCount(item.Value);
                    _icons.Add(iconcount,icon);
                }
                //既有的Icon
                else
                {
                    icon = _icons[iconcount];
                }
                //set icon's State
                if(Player.Instance.monsterIllustration.ContainsKey(item.Key))
                    icon.GetComponent<UIRecoverSelectIcon>().SetMonsterState(Player.Instance.monsterIllustration[item.Key].currentState);
                // Only entries with a positive count advance the index, so icons stay consecutive
                // and skipped monsters leave no gaps.
                iconcount++;
            }
        }   
    }
    public void IconClicked(int monID)
    {
        TileGround targetTile = null;
        bool findtarget = false;
        // If no table entry exists, findtarget stays false and the "not found" popup is shown.
        MonsterTableData table = TableManager.Instance.GetMonsterTableByID(monID);
        if(table!=null)
        {
            //找尋可以容納恐龍的Tile 
            foreach(var tile in GlobalDefine.ShuffleList<TileGround>(Player.Instance.GetAllTileGround()))
            {
                // The shuffle spreads revived monsters across tiles instead of always picking the
                // first match.
                int restFood = tile.GetRestFoodOnGround();
                TableManager tableManager = TableManager.Instance;
                //條件:食物需求、沒有同種恐龍，Height與地形條件滿足
                if(table.Food < restFood && !tile.HasMonster(monID) &&
                 table.HeightLowerBound <= tile._Height && table.HeightUpperBound >= tile._Height
                && table.GroundCondition[(int)tile._TileGroundData._CurrentGroundType])
                {
                    // The first shuffled tile is taken only if its remaining food is strictly
                    // greater than the monster's need, it has no monster with this ID, its height
                    // is within the inclusive bounds, and its ground type is allowed.
                    findtarget = true;
                    targetTile = tile;
                    break;
                }
            }
        }
        if(findtarget)
        {
            TextPopUp window = UIManager.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp);
            window.OpenUI();
            TableManager tableManager = TableManager.Instance;
            // The monster's name is read from the localization entry at 1000 plus the ID, so ID 5
            // reads entry 1005.
            string message = string.Format(tableManager._LocalizationTextTable[2098].textDic[Player.Instance._CurrentLanguage],
             tableManager._LocalizationTextTable[1000+monID].textDic[Player.Instance._CurrentLanguage]);
            window.show(message, ()=>{OnConfirmRecover(targetTile,monID);},null,true,false,true);
        }
        //找不到個
        else
        {            
            TextPopUp window = UIManager.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp);
            window.OpenUI();
            TableManager tableManager = TableManager.Instance;
            string message = string.Format(tableManager._LocalizationTextTable[2099].textDic[Player.Instance._CurrentLanguage],
             tableManager._LocalizationTextTable[1000+monID].textDic[Player.Instance._CurrentLanguage]);
            // No confirm callback is passed, so this popup only informs the player.
            window.show(message, null,null, true,true,true); 
        }
    }
    public void onClickClose()
    {
        CloseUI();
    }
    public void OnConfirmRecover(TileGround targetTile,int targetID)
    {
        //將目標怪物ID 轉為對應復生卡ID 再執行使用道具
        int ItemID = ItemBagManager.Instance.TranslateCreatureToItem(targetID);
        // A result of -1 means there is no recovery item for this creature, so nothing is spent or
        // created.
        if(ItemID == -1)
        {
            Debug.LogError("Creature To Item = -1 , Something Went Wrong");
            return;
        }

        // The bag is checked again here, because the count may have changed since the icons were
        // built.
        if(ItemBagManager.Instance.CheckItemQuantity(ItemID)>0)
        {
            //扣道具
            ItemBagManager.Instance.UpdateBag(ItemBagManager.Instance.TranslateCreatureToItem(targetID),-1);
            //產生怪物於Tile 可能只產生一個
            MonsterData data = MonsterData.CreateWithID(targetID, targetTile);
            // The view index must be set before the monster is added to the tile's list.
            data._ViewIndex = targetTile.GetMonsterViewIndex(data);
            targetTile._TileGroundData._monsters.Add(data);
            AnalyticsManager.Instance.LogEvent(AnalyticsEventCategory.Shop, "BuyRecover", string.Empty, Player.Instance._playerData.GameCoin);

            MonsterViewManager.Instance.SetMonsterViewDirty();

            // ape special event
            if(targetID==49)
            {
                // Only for ID 49: the tile and its neighbours get the Ape effect, and an Ape event
                // is recorded at the tile's coordinates.
                foreach (var tile in targetTile.GetNearGrounds())
                {
                    tile.AddEffect(TileGroundEffectType.Ape);
                }
                targetTile.AddEffect(TileGroundEffectType.Ape);

                EventData eventData = new EventData();
                eventData._Type = IslandEventType.Ape;
                eventData.Coordinate_x = targetTile._CoorX;
                eventData.Coordinate_y = targetTile._CoorY;
                Player.Instance._EventManager._EventDataList.Add(eventData);
            }
            // SkinCondition is indexed from zero while view indices above 0 count from 1, so view
            // index 2 checks SkinCondition[1].
            if (data._ViewIndex > 0 && data._MonsterTableData.SkinCondition[data._ViewIndex - 1] == 1)
                Player.Instance._playerData.AchievementCounter[(int)AchievementCounter.Stylist]++;
			// The achievement check runs even when the counter did not change.
			Player.Instance.achievementChecker(AchievementCounter.Stylist);
		
            // The coroutine closes this window itself, after focusing the camera.
            StartCoroutine(FocusNewMonster(data));
        }
    }
    IEnumerator FocusNewMonster(MonsterData monData)
    {
        //等本頁關閉才顯示
        yield return new WaitForSeconds(0.3f);
        //Camera focus 到愛心上
        var view = MonsterViewManager.Instance.GetMonsterViewByMonsterData(monData);
        // If the view has no AnimalReaction, the emotion, camera focus and effect are skipped, but
        // the window still closes.
        var reaction = view.GetComponentInChildren<AnimalReaction>();
        if(reaction != null)
        {
            reaction.ShowEmotion(EmotionType.Love);
            Camera.main.GetComponent<MoveCamera>().CameraFocus(reaction.EmotionRoot, 3.4f, 1);  
            Singleton<EventViewManager>.Instance.onPerformDNARecoverEffect(reaction.EmotionRoot);         
        }
        CloseUI();

    }
}
