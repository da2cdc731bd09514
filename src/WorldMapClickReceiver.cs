/*
 * Turns taps on the world map into the action of the current control state. OnMouseDown picks the
 * hex tile under the first touch and stores it in currentOpenTile. Update and OnMouseDrag set
 * touchCanceled on a long press, a drag, a second finger or a pointer over UI. OnMouseUp then runs
 * the action for GameController's CurrentControlState, but only while the press is still live.
 * After a tool is used, most branches restore monster touch colliders, fade out the grid around
 * the camera and show the home screen. Every release clears the pressed tile and the press flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class WorldMapClickReceiver : MonoBehaviour {


    /// <summary>
    /// Screen position of the first touch at press time; OnMouseDrag measures drag distance from
    /// it. Only touch input updates it, so a mouse press keeps the last value.
    /// </summary>
    Vector2 beginTouchPosition;

    /// <summary>
    /// True from a press that reached the map until its release. A press that starts over UI
    /// returns before setting it.
    /// </summary>
    bool isMouseDown = false;
    /// <summary>
    /// Set once a press stops counting as a tap. OnMouseUp skips every action while it is true, and
    /// only the next press clears it.
    /// </summary>
    bool touchCanceled = false;
    /// <summary>
    /// Tile under the press, or null. Only touch input sets a tile, so a mouse-only press leaves it
    /// null and OnMouseUp then runs no action.
    /// </summary>
    public TileGround currentOpenTile;
    /// <summary>
    /// Seconds the press has been held on a tile. Each press resets it to zero, and Update cancels
    /// the tap when it reaches 0.5.
    /// </summary>
    public float longPressSecend;

    public WorldMapGrid worldMapGrid;

    /// <summary>
    /// Passed unchanged to ElfObject.Init in the ECS_UseGhost branch.
    /// </summary>
    int SNOWMAN_ID = 50;
     /// <summary>
     /// Counts hold time only while a live press sits on a tile. Example: at 60 frames per second
     /// deltaTime is about 0.0167, so about 30 frames reach 0.5 and cancel the tap, while any
     /// highlight stays until release.
     /// </summary>
     void Update()
    {
        if (isMouseDown && !touchCanceled)
        {
            if(currentOpenTile!=null)
            {
                longPressSecend += Time.deltaTime;
                if (longPressSecend >= 0.5f)
                {
                    touchCanceled = true;
                }
            }
        }

    }

    void OnMouseDown(){


        var touches = new List<Touch>();
        touches.AddRange(Input.touches);
        if (touches.Count>0 )
        {
            // A touch that starts over a UI element returns here before the press is armed.
            // isMouseDown then stays false, so the matching OnMouseUp runs no action.
            if (EventSystem.current.IsPointerOverGameObject(touches[0].fingerId))
            {
                return;
            }
            beginTouchPosition = touches[0].position;
        }

        
        // The press is armed even without touches, as with a mouse click, but the tile then stays
        // null and nothing later acts on it.
        touchCanceled = false;
        isMouseDown = true;
        longPressSecend = 0;
        TileGround tile = null;


        if (touches.Count>0)
        {
            // ScreenToWorldPoint turns the touch into world units, and PointToCoordinate turns
            // those into the column and row that Player.GetTileByCoordinate looks up.
            Vector3 touchPlace = Camera.main.ScreenToWorldPoint(touches[0].position);
            Vector2 position = PointToCoordinate(touchPlace.x, touchPlace.y);
            tile = Singleton<Player>.Instance.GetTileByCoordinate((int)position.x, (int)position.y);
        } 
        currentOpenTile = tile;


        if (currentOpenTile != null)
        {
            // In meteor and cleaner modes the pressed tile is highlighted while the finger is
            // down; OnMouseUp deselects it on release.
            if (Singleton<GameController>.Instance.CurrentControlState == ControlState.ECS_ControlMeteor
                || Singleton<GameController>.Instance.CurrentControlState == ControlState.ECS_ControlCleaner)
            {
                worldMapGrid.SetGridSelected(currentOpenTile._AreaTag, true);
            }
        }

    }

    /// <summary>
    /// A drag frame can only cancel the tap, never restore it. Moving the first touch more than 50
    /// pixels from beginTouchPosition, sliding over UI or adding a second finger all set
    /// touchCanceled. Example: a move from (100, 100) to (130, 145) is about 54 pixels, so it
    /// cancels.
    /// </summary>
    void OnMouseDrag()
    {
        var touches = new List<Touch>();
        touches.AddRange(Input.touches);
        if (touches.Count > 0 )
        {
            if (!touchCanceled)
            {
                float distance = Vector2.Distance(beginTouchPosition, touches[0].position);

                if (distance > 50)
                {
                    touchCanceled = true;
                }
            }
            if (EventSystem.current.IsPointerOverGameObject(touches[0].fingerId))
            {
                touchCanceled = true;
            }
        }
        // Input.touchCount is read directly, so a pinch cancels even when the first-touch checks
        // above pass.
        if (Input.touchCount >= 2)
        {
            touchCanceled = true;
        }
    }

    /// <summary>
    /// Runs at most one action, chosen by CurrentControlState at release time rather than at press
    /// time, and only when the press was armed and not cancelled. Whenever a tile was pressed, it
    /// is deselected first.
    /// </summary>
    void OnMouseUp()
    {
        var touches = new List<Touch>();
        touches.AddRange(Input.touches);
        if (touches.Count > 0 )
        {
            if (EventSystem.current.IsPointerOverGameObject(touches[0].fingerId))
            {
                touchCanceled = true;
            }
            // A release over UI cancels the tap: no tool runs, but the highlight is cleared and
            // isMouseDown and currentOpenTile are reset.
            beginTouchPosition = touches[0].position;
        }

        // Unity's object bool test is false for both null and destroyed tiles, so a tile removed
        // during the press skips every action.
        if (currentOpenTile)
        {
            worldMapGrid.SetGridSelected(currentOpenTile._AreaTag, false);
            // Rain mode inspects tiles without leaving the mode. Tiles with a Hotel or Reserve
            // effect only show a localized message at the finger, and other tiles open the ground
            // info panel.
            if (Singleton<GameController>.Instance.CurrentControlState == ControlState.ECS_ControlRain)
            {
                if (touchCanceled == false && isMouseDown)
                {

                    if (currentOpenTile.HasEffect(TileGroundEffectType.Hotel))
                    {
                        Singleton<UIManager>.Instance.setTextmessage(Camera.main.ScreenToWorldPoint(Input.mousePosition), Singleton<TableManager>.Instance._LocalizationTextTable[2042].textDic[Singleton<Player>.Instance._CurrentLanguage]);
                    }
                    else if (currentOpenTile.HasEffect(TileGroundEffectType.Reserve))
                    {
                        Singleton<UIManager>.Instance.setTextmessage(Camera.main.ScreenToWorldPoint(Input.mousePosition), Singleton<TableManager>.Instance._LocalizationTextTable[2066].textDic[Singleton<Player>.Instance._CurrentLanguage]);
                    }
                    else if (currentOpenTile._TileGroundData.IsCombineGround)
                    {

                        Vector3 combinePosition = new Vector3();
                        // A combined ground opens one panel for its whole area: every tile of the
                        // area is highlighted, and the panel sits at the mean of their positions.
                        // Example: tiles at x 0, 1.49 and 2.98 give x 1.49.
                        List<TileGround> combineTile = Singleton<Player>.Instance.GetCombineTileArea(currentOpenTile._TileGroundData.CombineCenter_coorX, currentOpenTile._TileGroundData.CombineCenter_coorY);

                        worldMapGrid.CleanGridSelected();
                        foreach (var item in combineTile)
                        {
                            combinePosition += item.transform.position;
                            worldMapGrid.SetGridSelected(item._AreaTag, true);
                        }
                        combinePosition /= combineTile.Count;
                        TileGround centerTile = Singleton<Player>.Instance.GetTileByCoordinate(currentOpenTile._TileGroundData.CombineCenter_coorX, currentOpenTile._TileGroundData.CombineCenter_coorY);
                        // currentOpenTile becomes the centre tile because the panel targets it.
                        // The check at the end of this method therefore leaves the panel open
                        // instead of closing it.
                        currentOpenTile = centerTile;
                        Singleton<UIManager>.Instance.GetUIController<UIGroundInfoPanel>(UITAG.GroundInfo).OpenUIWithTileGround(centerTile, combinePosition);

                    }
                    else
                    {
                        // A plain tile opens the panel at its own position and becomes the only
                        // highlighted tile.
                        Singleton<UIManager>.Instance.GetUIController<UIGroundInfoPanel>(UITAG.GroundInfo).OpenUIWithTileGround(currentOpenTile, currentOpenTile.transform.position);
                        worldMapGrid.CleanGridSelected();
                        worldMapGrid.SetGridSelected(currentOpenTile._AreaTag, true);
                    }
                }
            }
            else if (Singleton<GameController>.Instance.CurrentControlState == ControlState.ECS_ControlMeteor)
            {
                // A meteor is spent; the tap does nothing when the bag has none.
                if (touchCanceled == false && isMouseDown && Singleton<ItemBagManager>.Instance.CheckItemQuantity((int)SolriRo.ItemId.Meteor) > 0)
                {
                    // Like the cleaner branch, this branch leaves CurrentControlState unchanged,
                    // so meteor mode stays active after the use.
                    Singleton<ItemBagManager>.Instance.UpdateBag((int)SolriRo.ItemId.Meteor, -1);
                    Singleton<Player>.Instance._playerData.UsedMeteor++;
                    Singleton<EventViewManager>.Instance.onPerformMeteorEffect(currentOpenTile);
                    Singleton<MonsterViewManager>.Instance.SetMonsterTouchColliderEnable(true);
                    // The camera position divided by the tile spacing gives an approximate tile
                    // under the camera, which DisplayVisibleGrid stores as the centre of the
                    // fade-out wave. Example: camera at (7.5, 3.5) gives (5, 2).
                    int x = (int)(Camera.main.transform.position.x / 1.49f);
                    int y = (int)(Camera.main.transform.position.y / 1.71f);
                    Singleton<UIManager>.Instance.worldMapGrid.DisplayVisibleGrid(x, y, false);
                    Singleton<UIManager>.Instance.HideHomeScreen(false, false, false);

                    // UsedMeteor is raised before logging, so the first event reports the running
                    // total including this use. The second event reports the tile's area tag with
                    // value zero.
                    Singleton<AnalyticsManager>.Instance.LogEvent(AnalyticsEventCategory.Shop
                        , "AfterMeteorite"
                        , string.Empty
                        , Singleton<Player>.Instance._playerData.UsedMeteor);
                    Singleton<AnalyticsManager>.Instance.LogEvent(AnalyticsEventCategory.Shop
                        , "AfterMeteorite"
                        , currentOpenTile._AreaTag.ToString()
                        , 0);
                }
            }
            else if (Singleton<GameController>.Instance.CurrentControlState == ControlState.ECS_ControlCleaner)
            {
                // A cleaner is spent; the tap does nothing when the bag has none.
                if (touchCanceled == false && isMouseDown && Singleton<ItemBagManager>.Instance.CheckItemQuantity((int)SolriRo.ItemId.DNAclean) > 0)
                {
                    Singleton<ItemBagManager>.Instance.UpdateBag((int)SolriRo.ItemId.DNAclean, -1);
                    // The grid hides around the camera tile exactly as in the meteor branch.
                    Singleton<EventViewManager>.Instance.onPerformCleanerEffect(currentOpenTile);
                    Singleton<MonsterViewManager>.Instance.SetMonsterTouchColliderEnable(true);
                    int x = (int)(Camera.main.transform.position.x / 1.49f);
                    int y = (int)(Camera.main.transform.position.y / 1.71f);
                    Singleton<UIManager>.Instance.worldMapGrid.DisplayVisibleGrid(x, y, false);
                    Singleton<UIManager>.Instance.HideHomeScreen(false, false, false);
                }
            }
            else if (Singleton<GameController>.Instance.CurrentControlState == ControlState.ECS_None)
            {

                // With no tool active, a tap plays the tile's plant wave, counts toward the
                // Gardener achievement and logs ClickPlant. Rock and the four desert display types
                // play no sound.
                if (touchCanceled == false && isMouseDown)
                {
                    currentOpenTile.PlantWave();
                    if (currentOpenTile._DisplayGroundType != GroundType.EGT_Rock
                        && currentOpenTile._DisplayGroundType != GroundType.EGT_Desert_1
                        && currentOpenTile._DisplayGroundType != GroundType.EGT_Desert_2
                        && currentOpenTile._DisplayGroundType != GroundType.EGT_Desert_3
                        && currentOpenTile._DisplayGroundType != GroundType.EGT_Desert_4
                        )
                    {
                        Singleton<AudioManager>.Instance.PlayPlantSoundEffect();
                    }
                    // The counter is raised before achievementChecker runs, so the check already
                    // sees this tap.
                    Singleton<Player>.Instance._playerData.AchievementCounter[(int)AchievementCounter.Gardener]++;
                    Singleton<Player>.Instance.achievementChecker(AchievementCounter.Gardener);
                    // If a special monster hint view exists on this tile, CloudManager speaks in
                    // reaction to the tap.
                    if(Singleton<SpecialMonsterHintManager>.Instance.IsSpecialMonsterViewExistOnTile(currentOpenTile))
                    {
                        Singleton<CloudManager>.Instance.TalkWhenClickMonsterHint();
                    }

                    Singleton<AnalyticsManager>.Instance.LogEvent(
                        AnalyticsEventCategory.Map,
                        "ClickPlant",
                        string.Empty,
                        0);
                }
            }
            else if (Singleton<GameController>.Instance.CurrentControlState == ControlState.ECS_DecorationObject)
            {

                if (touchCanceled == false && isMouseDown)
                {
                    // The decoration goes at the raw touch point, not at the tile centre. z copies
                    // y, so its depth follows its height on the map; the mode then ends.
                    Vector3 touchPlace = Camera.main.ScreenToWorldPoint(touches[0].position);

                    Singleton<DecorationViewManager>.Instance.PutDecorationObject(new Vector3(touchPlace.x , touchPlace.y,touchPlace.y) );
                    Singleton<MonsterViewManager>.Instance.SetMonsterTouchColliderEnable(true);

                    int x = (int)(Camera.main.transform.position.x / 1.49f);
                    int y = (int)(Camera.main.transform.position.y / 1.71f);
                    Singleton<UIManager>.Instance.worldMapGrid.DisplayVisibleGrid(x, y, false);
                    Singleton<UIManager>.Instance.HideHomeScreen(false, false, false);
                    Singleton<GameController>.Instance.CurrentControlState = ControlState.ECS_None;
                }
            }
            else if (Singleton<GameController>.Instance.CurrentControlState == ControlState.ECS_SearchMonster)
            {                
                if (touchCanceled == false && isMouseDown )
                {
                    {
                        Vector3 bubblePos = currentOpenTile.transform.position;
                        // The magnifier effect plays at the tile with z set to -5.
                        bubblePos.z = -5.0f;
                        Singleton<UIManager>.Instance.playMangifierEffect(bubblePos);
                        MonsterData targetMonster = currentOpenTile.MonsterBorn();
                        // A null result leaves search mode active so another tile can be tried,
                        // and CloudManager shows a localized hint for 4 seconds.
                        if (targetMonster == null)
                        {
                            Singleton<CloudManager>.Instance.moveInScreen();
                            Singleton<CloudManager>.Instance.Talk(Singleton<TableManager>.Instance._LocalizationTextTable[2138].textDic[Singleton<Player>.Instance._CurrentLanguage], 4.0f);
                        }
                        else
                        {
                            // A found monster becomes the player's next monster, ends the mode and
                            // opens the monster clock.
                            Singleton<Player>.Instance.SetNextMonster(targetMonster);
                            Singleton<MonsterViewManager>.Instance.SetMonsterTouchColliderEnable(true);
                            int x = (int)(Camera.main.transform.position.x / 1.49f);
                            int y = (int)(Camera.main.transform.position.y / 1.71f);
                            Singleton<UIManager>.Instance.worldMapGrid.DisplayVisibleGrid(x, y, false);
                            Singleton<UIManager>.Instance.HideHomeScreen(false, false, false);
                            Singleton<GameController>.Instance.CurrentControlState = ControlState.ECS_None;

                            Singleton<UIManager>.Instance.GetUIController<UIMonsterClock>(UITAG.MonsterClock).OpenUI();
                        }

                        
                    }

                }
            }
            else if (Singleton<GameController>.Instance.CurrentControlState == ControlState.ECS_Fireworks)
            {                
                if (touchCanceled == false && isMouseDown)
                {
                    // ControlParameter holds the item id the mode was entered with. With none of
                    // it in the bag the tap does nothing and the mode stays.
                    if (Singleton<ItemBagManager>.Instance.CheckItemQuantity(Singleton<GameController>.Instance.ControlParameter) > 0)
                    {
                        Singleton<ItemBagManager>.Instance.UpdateBag(Singleton<GameController>.Instance.ControlParameter, -1);
                        Vector3 touchPlace = Camera.main.ScreenToWorldPoint(touches[0].position);
                        // param1 of the item's table row selects the prefab ("1", "2" or "3"). Any
                        // other value still spends the item and ends the mode without spawning
                        // anything.
                        if (Singleton<TableManager>.Instance._ItemTable[Singleton<GameController>.Instance.ControlParameter].param1 == "1") {
                            GameObject o = Instantiate(Resources.Load<GameObject>("ChineseNewYear/FieryTree"));
                            o.transform.position = new Vector3(touchPlace.x, touchPlace.y, touchPlace.y);
                        }
                        else if (Singleton<TableManager>.Instance._ItemTable[Singleton<GameController>.Instance.ControlParameter].param1 == "2")
                        {
                            GameObject o = Instantiate(Resources.Load<GameObject>("ChineseNewYear/Firecracker"));
                            o.transform.position = new Vector3(touchPlace.x, touchPlace.y, touchPlace.y);
                        }
                        else if (Singleton<TableManager>.Instance._ItemTable[Singleton<GameController>.Instance.ControlParameter].param1 == "3")
                        {
                            GameObject o = Instantiate(Resources.Load<GameObject>("ChineseNewYear/Fireworks"));
                            o.transform.position = new Vector3(touchPlace.x, touchPlace.y, touchPlace.y);
                        }
                        Singleton<MonsterViewManager>.Instance.SetMonsterTouchColliderEnable(true);

                        int x = (int)(Camera.main.transform.position.x / 1.49f);
                        int y = (int)(Camera.main.transform.position.y / 1.71f);
                        Singleton<UIManager>.Instance.worldMapGrid.DisplayVisibleGrid(x, y, false);
                        Singleton<UIManager>.Instance.HideHomeScreen(false, false, false);
                        Singleton<GameController>.Instance.CurrentControlState = ControlState.ECS_None;


                    }
                }
            }
            else if (Singleton<GameController>.Instance.CurrentControlState == ControlState.ECS_UseGhost)
            {
                if (touchCanceled == false && isMouseDown && Singleton<ItemBagManager>.Instance.CheckItemQuantity(Singleton<GameController>.Instance.ControlParameter) > 0)
                {
                    bool ExistSnowman = false;
                    TileGround currentOpenGround = null;
                    CustomVector3 resetSnowman = null;
                    // The release point decides the target, so a finger that ends on another tile
                    // targets that tile. summonPosition starts at that point and moves to a
                    // matching decoration if one is found.
                    Vector3 mousePosition = Camera.main.ScreenToWorldPoint(touches[0].position);
                    Vector3 summonPosition = new Vector3(mousePosition.x, mousePosition.y, 0);
                    Vector2 tappedCoor = PointToCoordinate(mousePosition.x, mousePosition.y);
                    TileGround focusGround = Singleton<Player>.Instance.GetTileByCoordinate((int)tappedCoor.x, (int)tappedCoor.y) ?? currentOpenTile;

                    // Hex coordinates of the tapped point; a release off the map falls back to the
                    // pressed tile.
                    List<TileGround> NearGround = focusGround.GetNearGrounds();
                    currentOpenGround = focusGround;
                    // Uses the first decoration with ItemID 2004, in dictionary order, that lies
                    // on the tapped tile or on a neighbour. A neighbour match also makes that
                    // neighbour the ground. Example: tapped (4, 3) with one at neighbour (5, 3)
                    // targets (5, 3).
                    foreach (KeyValuePair<CustomVector3, DecorationItem> deco in Singleton<Player>.Instance._playerData.Decorations)
                    {

                        if (deco.Value.ItemID == 2004)
                        {
                            // The decoration key holds world x and y, so it goes through the same
                            // PointToCoordinate as the tap before comparing.
                            Vector2 coor = PointToCoordinate(deco.Key.x, deco.Key.y);
                            if (coor == tappedCoor)
                            {
                                ExistSnowman = true;
                                resetSnowman = deco.Key;
                                summonPosition = new Vector3(deco.Key.x, deco.Key.y, 0);
                                break;
                            }
                            for (int i = 0; i < NearGround.Count; i++)
                            {
                                if (coor == new Vector2(NearGround[i]._CoorX, NearGround[i]._CoorY))
                                {
                                    ExistSnowman = true;
                                    currentOpenGround = NearGround[i];
                                    resetSnowman = deco.Key;
                                    summonPosition = new Vector3(deco.Key.x, deco.Key.y, 0);
                                    break;

                                }
                            }
                            if (ExistSnowman)
                            {
                                    break; // found exist snowman , break 
                            }
                        }
                    }

                    // Init receives the chosen ground, the decoration key (null when none matched)
                    // and SNOWMAN_ID. The animator trigger then follows whether a decoration
                    // matched.
                    GameObject obj = Resources.Load<GameObject>(Singleton<GlobalDefine>.Instance.DecorationPrefabPath + "Elf");
                    GameObject elf = Instantiate(obj);
                    elf.transform.position = new Vector3(summonPosition.x, summonPosition.y, 0f);
                    elf.GetComponent<ElfObject>().Init(currentOpenGround, resetSnowman, SNOWMAN_ID);
                    if (ExistSnowman)
                    {
                        elf.GetComponent<Animator>().SetTrigger("HasSnowman");
                    }
                    else
                    {
                        elf.GetComponent<Animator>().SetTrigger("NotHasSnowman");
                    }                    
                    // Open UI panels are closed before the map is shown again and the mode ends.
                    Singleton<UIManager>.Instance.CloseCurrentOpenedUIStack();

                    int x1 = (int)(Camera.main.transform.position.x / 1.49f);
                    int y1 = (int)(Camera.main.transform.position.y / 1.71f);
                    Singleton<MonsterViewManager>.Instance.SetMonsterTouchColliderEnable(true);
                    Singleton<UIManager>.Instance.worldMapGrid.DisplayVisibleGrid(x1, y1, false);
                    Singleton<UIManager>.Instance.HideHomeScreen(false, false, false);
                    Singleton<GameController>.Instance.CurrentControlState = ControlState.ECS_None;

                }
            }
        }

        // The ground info panel closes when it is open, the tap counted, and it shows a tile other
        // than the one just released; a live tap with no tile also closes it. A cancelled gesture
        // or a tap on the shown tile keeps it open.
        UIGroundInfoPanel info = Singleton<UIManager>.Instance.GetUIController<UIGroundInfoPanel>(UITAG.GroundInfo);
        if (info.tagetInfoTileGround != currentOpenTile && !touchCanceled && info.isOpened())
            info.CloseUI();
        // Both are reset in every case, so no tile or press carries into the next gesture.
        isMouseDown = false;
        currentOpenTile = null;
    }

    /// <summary>
    /// Maps a world point to a hex column and row. The column is x / 1.49, truncated; odd columns
    /// subtract 0.86 from y before the row is taken as y / 1.72, truncated. Example: (3.0, 2.0)
    /// gives (2, 1), and (1.6, 2.0) gives column 1 with y 1.14, so row 0. Truncation goes toward
    /// zero for negatives.
    /// </summary>
    Vector2 PointToCoordinate(float x, float y)
    {
        int coorx = (int)(x / 1.49f);
        if (coorx % 2 == 1)
            y -= 0.86f;
        int coory = (int)(y / 1.72f);
        return new Vector2(coorx, coory);
    }
}
