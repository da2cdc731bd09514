/*
 * Drives a monster-search panel that shows one of four layouts (search, wait/boost, confirm,
 * answer), chosen from the player's NextMonsterState. Update re-renders only when that state
 * differs from the value cached in PageStatus. While a next monster exists, Update also shows the
 * countdown each frame and refreshes the boost costs. Buttons shorten the countdown with diamonds
 * (after a confirmation pop-up), with energy or with a rewarded ad. Other buttons switch the game
 * into search mode, or confirm, discard or answer the next monster. The candidates shown in the
 * wait and confirm layouts come from ModifyNextMonsterList, and EliminateCandidate removes entries
 * from the candidate dictionary it reads instead of from a copy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIMonsterClock : BasicUIController
{
    public Text Title;
    public Text Content;
    public Text Timer;

    public Image FinalIcon;
    public Text ConfirmTime;
    public List<Image> BoostIcon;
    public List<Image> ConfirmIcon;

    public Text DiamondBoostText;
    public Text EnergyBoostText;
    public Button EnergyBoostButton;
    public Button DiamondBoostButton;

    public Image DiamondIcon;
    public Image EnergyIcon;
    public Text DiamondCostText;
    public Text EnergyCostText;
    public Text SearchButtonText;
    public Text AnswerGroupText;

    public GameObject SearchLayout;
    public GameObject BoostLayout;
    public GameObject ConfirmLayout;
    public GameObject AnswerLayout;

    public Image CheckBoxImage;
    public Sprite CheckBoxTrue;
    public Sprite CheckBoxFalse;
    /// <summary>
    /// Holds the state last rendered, so Update can tell when the player's state has moved on and a
    /// new layout is needed.
    /// </summary>
    SearchMonsterState PageStatus;

    private static System.Action su;
    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Rebuilds the layout each time the panel is enabled, and makes the checkbox sprite match the
    /// stored AutoSearch flag.
    /// </summary>
    void OnEnable()
    {
        UpdatePageStatus();
        Player player = Player.Instance;
        CheckBoxImage.sprite = player._playerData.AutoSearch ? CheckBoxTrue : CheckBoxFalse;
    }

    // Update is called once per frame
    void Update()
    {
        Player player = Player.Instance;

        if (player._playerData.NextMonsterData != null)
        {
            // The cast drops fractions of a second. For example, 3725.8 becomes 3725, which shows
            // as "01:02:05", while 125 shows as "02:05" because the hour field is left out when it
            // is zero.
            int remainingTime = (int)player.GetNextMonsterTime();

            if (remainingTime > 0)
            {
                int hours = remainingTime / 3600;
                int minutes = (remainingTime % 3600) / 60;
                // Taking the value modulo 3600 and then modulo 60 gives the same result as
                // remainingTime % 60.
                int seconds = (remainingTime % 3600) % 60;

                if (hours <= 0)
                {
                    Timer.text = string.Format("{0:00}:{1:00}", minutes, seconds);
                }
                else
                {
                    Timer.text = string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, seconds);
                }
            }
            else
            {
                // Any remaining time of zero or less shows as a finished clock instead of negative
                // digits.
                Timer.text = "00:00";
            }

            // Both cost labels are rewritten every frame, but only while a next monster exists;
            // the energy cost label is always the fixed text for one unit.
            DiamondCostText.text = "X " + Player.Instance.GetBoostMonsterCost();
            EnergyCostText.text = "X  1";
        }

        // Covers state changes made outside this panel, for example by the player's own timers.
        if (PageStatus != player._playerData.NextMonsterState)
        {
            UpdatePageStatus();
        }
    }

    /// <summary>
    /// Compares the player's GameCoin with the boost cost. If there is not enough, the diamond
    /// error pop-up opens. Otherwise a confirmation pop-up shows localized text 2016 with the cost
    /// filled in, and OnConfirmDiamondBoost runs as its confirm callback.
    /// </summary>
    public void OnBoostWithDiamond()
    {
        Player player = Player.Instance;
        int diamondCost = player.GetBoostMonsterCost();

        if (Player.Instance._playerData.GameCoin < diamondCost)
        {
            OpenErrorMessage(true);
        }
        else
        {
            TextPopUp Controller = UIManager.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp);
            Controller.OpenUI();
            string text = string.Format( TableManager.Instance._LocalizationTextTable[2016].textDic[Player.Instance._CurrentLanguage], diamondCost);
            Controller.show(text, OnConfirmDiamondBoost, null, true, false, true);
        }
    }

    /// <summary>
    /// Closes the panel and plays the clock effect only when the boost succeeds; if it fails, the
    /// panel stays open with no message.
    /// </summary>
    public void OnConfirmDiamondBoost()
    {
        if (Player.Instance.BoostMonsterWithDiamond())
        {
            CloseUI();
            UIManager.Instance.playClockEffect();
        }
    }

    /// <summary>
    /// The panel closes whether or not the boost works; only a failed boost adds the energy error
    /// pop-up.
    /// </summary>
    public void OnBoostWithEnergy()
    {
        if (Player.Instance.BoostMonsterWithEnergy())
        {
            CloseUI();
            UIManager.Instance.playClockEffect();
        }
        else
        {
            CloseUI();
            OpenErrorMessage(false);
        }
    }

    /// <summary>
    /// The finish callback is registered before playAD, so it is already in place when the ad
    /// finishes. That callback advances the clock by VideoAccelerateTick and plays the effect.
    /// </summary>
    public void OnBoostWithAD()
    {
        CloseUI();


        ADManager.Instance.setFinishCallback(() => 
        {
            Player.Instance.BoostMonsterClockWithTime(GlobalDefine.Instance.VideoAccelerateTick);
            UIManager.Instance.playClockEffect();
        });
        ADManager.Instance.playAD();        
    }

    /// <summary>
    /// Chooses localization entry 2029 or 2019 and shows it in the shared text pop-up with no
    /// callbacks.
    /// </summary>
    void OpenErrorMessage(bool isDiamond)
    {
        TextPopUp Controller = UIManager.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp);
        Controller.OpenUI();

        int index = 0;
        if (isDiamond)
        {
            index = 2029;   //你的钻不够了
        }
        else
        {
            index = 2019;   //没能量了                     
        }

        Controller.show(TableManager.Instance._LocalizationTextTable[index].textDic[Player.Instance._CurrentLanguage], null, null, true, true, true);
    }

    public void OnCancel()
    {
        CloseUI();
    }

    public void OnClickSearch()
    {
        CloseUI();
        // Enters search control mode and turns off monster touch colliders before the visible grid
        // is shown and the home screen is hidden.
        GameController.Instance.CurrentControlState = ControlState.ECS_SearchMonster;
        MonsterViewManager.Instance.SetMonsterTouchColliderEnable(false);
        // Turns the camera position into grid indices by dividing by these per-axis factors; the
        // int cast truncates toward zero. For example, x = 4.5 gives 4.5 / 1.49 ≈ 3.02, so the
        // index is 3.
        int xIndex = (int)(Camera.main.transform.position.x / 1.49f);
        int yIndex = (int)(Camera.main.transform.position.y / 1.71f);
        UIManager.Instance.worldMapGrid.DisplayVisibleGrid(xIndex, yIndex, true);

        UIManager.Instance.HideHomeScreen(true, false, true); 
    }

    public void ChangeAutoSearchState()
    {
        Player player = Player.Instance;
        player._playerData.AutoSearch = !player._playerData.AutoSearch;
        // Updates the sprite straight after the flip, so the checkbox always matches the stored
        // flag.
        CheckBoxImage.sprite = player._playerData.AutoSearch ? CheckBoxTrue : CheckBoxFalse;
    }

    public void OnClickConfirmNextMonster()
    {
        Player.Instance.SetNextMonsterTime();
        // Switches to the wait layout at once, without waiting for Update to notice the state
        // change.
        SetToWaitPage();
    }

    public void OnClickDiscardNextMonster()
    {
        Player.Instance.DiscardMonster();
        CloseUI();
    }

    public void OnClickConfirmAnswer()
    {
        // The camera moves only if a tile with the monster's area tag is found. It keeps its
        // current targetSize and uses 1.5 as the last CameraFocus argument. The answer is then
        // handed to the player and the panel closes, whether or not a tile was found.
        TileGround tile = Player.Instance.GetTileByTag(Player.Instance._playerData.NextMonsterData._AreaTag);
        if (tile != null)
        {
            MoveCamera cameraMover = Camera.main.GetComponent<MoveCamera>();
            cameraMover.CameraFocus(tile.gameObject, cameraMover.targetSize, 1.5f);
        }
        Player.Instance.OnAnswerBornAnimal();
        CloseUI();
    }

    /// <summary>
    /// With isConfirm true, returns the full candidate dictionary. Otherwise it thins the
    /// candidates by search progress: 1 left at exactly 0, 2 up to 0.25, and 4 up to 0.5 (only 2
    /// when fewer than 4 candidates exist). Above 0.5 it returns everything that is left. Because
    /// removal happens in the stored dictionary, a later call at higher progress returns the
    /// entries that survived, not the original list. For example, progress 0.3 with 6 candidates
    /// leaves 4, including the answer.
    /// </summary>
    public Dictionary<int, int> ModifyNextMonsterList(bool isConfirm)
    {
        Dictionary<int, int> returnList = new Dictionary<int, int>();

        float progress = Player.Instance.GetNextMonsterProgress();

        if (!isConfirm)
        {          
            // This is an exact float comparison, so only a progress of exactly zero reaches the
            // one-candidate case.
            if (progress == 0)                   // 1個
            {
                returnList = EliminateCandidate(1);
            }
            else if (progress <= 0.25f)          // 2個
            {
                returnList = EliminateCandidate(2);
            }
            else if (progress <= 0.50f)          // 4個
            {
                if(Player.Instance._playerData.NextMonsterCandidate.Count < 4)
                {
                    returnList = EliminateCandidate(2);
                }
                else
                {
                    returnList = EliminateCandidate(4);
                }
            }
            else                                 // 完整清單
            {
                returnList = Player.Instance._playerData.NextMonsterCandidate;
            }
        }
        else
        {
            returnList = Player.Instance._playerData.NextMonsterCandidate;
        }
        
        return returnList;
    }

    /// <summary>
    /// If the dictionary already has targetAmount entries or fewer, it is returned untouched.
    /// Otherwise its keys are copied into a list first, because removing entries from a Dictionary
    /// while enumerating it throws. The list is shuffled, then walked, removing every key except
    /// the answer until the count reaches the target. For example, 5 keys with a target of 2 and
    /// the order [a, answer, b, c, d] removes a, skips the answer, then removes b and c.
    /// </summary>
    public Dictionary<int,int> EliminateCandidate(int targetAmount)
    {
        if(Player.Instance._playerData.NextMonsterCandidate.Count <= targetAmount)
        {
            return Player.Instance._playerData.NextMonsterCandidate;
        }

        int answerID = Player.Instance._playerData.NextMonsterData._MonsterID;

        Dictionary<int, int> CandidateList = Player.Instance._playerData.NextMonsterCandidate;
        List<int> keys = new List<int>();

        foreach (KeyValuePair<int, int> entry in CandidateList)
        {
            keys.Add(entry.Key);
        }
        // The order that GlobalDefine.ShuffleList leaves in keys decides which candidates are
        // removed.
        GlobalDefine.ShuffleList(keys);

        for(int i = 0; i < keys.Count; i++)
        {
            if (CandidateList.Count <= targetAmount) break;
            if (keys[i] == answerID) continue;          // 跳過正確答案
            CandidateList.Remove(keys[i]);
        }

        return Player.Instance._playerData.NextMonsterCandidate;
    }

    /// <summary>
    /// Caches the state before rendering, so Update stops calling this until the state changes
    /// again. A state that matches none of the four branches leaves the layouts as they were.
    /// </summary>
    public void UpdatePageStatus()
    {
        Player player = Player.Instance;
        PageStatus = player._playerData.NextMonsterState;

        if (player._playerData.NextMonsterState == SearchMonsterState.Confirm)
        {
            SetToConfirmPage();
        }
        else if (player._playerData.NextMonsterState == SearchMonsterState.Wait)
        {
            SetToWaitPage();
        }
        else if (player._playerData.NextMonsterState == SearchMonsterState.Answer)
        {
            SetToAnswerPage();
        }
        else if (player._playerData.NextMonsterState == SearchMonsterState.None)
        {
            SearchLayout.SetActive(true);
            BoostLayout.SetActive(false);
            ConfirmLayout.SetActive(false);
            AnswerLayout.SetActive(false);

            // The None state shows only the search layout, with localized text 2040.
            Content.text = TableManager.Instance._LocalizationTextTable[2040].textDic[Player.Instance._CurrentLanguage]; // 尋找中~
        }
    }

    public void SetToAnswerPage()
    {
        SearchLayout.SetActive(false);
        BoostLayout.SetActive(false);
        ConfirmLayout.SetActive(false);
        AnswerLayout.SetActive(true);

        bool isDiscover = false;

        // A monster counts as discovered when its illustration state is Discover or Extinct; only
        // then does the revealed icon load.
        if (Player.Instance.monsterIllustration[Player.Instance._playerData.NextMonsterData._MonsterID].currentState == MonsterState.Discover
            || Player.Instance.monsterIllustration[Player.Instance._playerData.NextMonsterData._MonsterID].currentState == MonsterState.Extinct)
        {
            isDiscover = true;
        }

        if (isDiscover)
        {
            // The ID is zero-padded to three digits: ID 7 loads "MonsterIcon/Icon_007". If the
            // sprite is missing, the previous sprite stays.
            string iconPath = string.Format("MonsterIcon/Icon_{0:000}", Player.Instance._playerData.NextMonsterData._MonsterID);
            Sprite icon = Resources.Load<Sprite>(iconPath);
            if (icon)
                FinalIcon.sprite = icon;
        }
        else
        {
            string iconPath = string.Format("MonsterIcon/Icon_{0:000}_Undiscover", Player.Instance._playerData.NextMonsterData._MonsterID);
            Sprite icon = Resources.Load<Sprite>(iconPath);
            if (icon)
                FinalIcon.sprite = icon;
        }

        string groupNumberText = TableManager.Instance._LocalizationTextTable[2194].textDic[Player.Instance._CurrentLanguage];
        // Formats localized text 2194 with the player's count of this monster plus one.
        AnswerGroupText.text = string.Format(groupNumberText, Player.Instance.GetMonsterCount(Player.Instance._playerData.NextMonsterData._MonsterID) + 1);

        Content.text = TableManager.Instance._LocalizationTextTable[2204].textDic[Player.Instance._CurrentLanguage];
    }

    public void SetToConfirmPage()
    {
        Player player = Player.Instance;

        // UpdatePageStatus calls this only in the Confirm state, so the argument is true there and
        // the full candidate list is used.
        Dictionary<int, int> nextMonsterPool = ModifyNextMonsterList(player._playerData.NextMonsterState == SearchMonsterState.Confirm);
        ConfirmLayout.SetActive(true);
        SearchLayout.SetActive(false);
        BoostLayout.SetActive(false);
        AnswerLayout.SetActive(false);
        // The keys are copied into an array so that each icon slot i can be matched to a candidate
        // by position, in the dictionary's enumeration order.
        int[] candidateArray = new int[nextMonsterPool.Count];
        nextMonsterPool.Keys.CopyTo(candidateArray, 0);

        // The sum of all candidate weights, which is the denominator for each slot's percentage.
        int count = 0;
        foreach (KeyValuePair<int, int> entry in nextMonsterPool)
        {
            count += entry.Value;
        }
        // Each slot shows one candidate; slots beyond the pool are hidden, and candidates beyond
        // the number of slots are not shown.
        for (int i = 0; i < ConfirmIcon.Count; i++)
        {
            bool isDiscover = false;

            if (nextMonsterPool.Count > i)
            {
                ConfirmIcon[i].gameObject.SetActive(true);
                if (player.monsterIllustration[candidateArray[i]].currentState == MonsterState.Discover
                    || player.monsterIllustration[candidateArray[i]].currentState == MonsterState.Extinct)
                {
                    isDiscover = true;
                }

                // Discovered or Extinct candidates load the _Undiscover variant of their own icon;
                // all other candidates get the generic TimeLine/NewMonster sprite.
                if (isDiscover)
                {
                    string iconPath = string.Format("MonsterIcon/Icon_{0:000}_Undiscover", candidateArray[i]);
                    Sprite icon = Resources.Load<Sprite>(iconPath);
                    if (icon)
                        ConfirmIcon[i].sprite = icon;
                }
                else
                {
                    Sprite icon = Resources.Load<Sprite>("TimeLine/NewMonster");
                    if (icon)
                        ConfirmIcon[i].sprite = icon;
                }

                // Shows the weight as a share of the total. For example, weights 3 and 1 give
                // "75.0%" and "25.0%".
                float percentage = (float)nextMonsterPool[candidateArray[i]] / (float)count;
                ConfirmIcon[i].GetComponentInChildren<Text>().text = string.Format("{0:0.0%}", percentage);
            }
            else
            {
                ConfirmIcon[i].gameObject.SetActive(false);
            }
        }

        ConfirmTime.text = Player.Instance.GetMonsterTime();
        Content.text = TableManager.Instance._LocalizationTextTable[2201].textDic[Player.Instance._CurrentLanguage]; // 怪獸即將誕生~
    }

    /// <summary>
    /// Shows the boost layout. Because the state is normally not Confirm here, the candidate pool
    /// is thinned by progress, and that removal happens even when the later branch does not use the
    /// pool.
    /// </summary>
    public void SetToWaitPage()
    {
        ConfirmLayout.SetActive(false);
        SearchLayout.SetActive(false);
        BoostLayout.SetActive(true);
        AnswerLayout.SetActive(false);

        Content.text = TableManager.Instance._LocalizationTextTable[2202].textDic[Player.Instance._CurrentLanguage];   //讓我們等其他人搜尋完吧~

        Dictionary<int, int> nextMonsterPool = ModifyNextMonsterList(Player.Instance._playerData.NextMonsterState == SearchMonsterState.Confirm);
        int[] candidateArray = new int[nextMonsterPool.Count];
        nextMonsterPool.Keys.CopyTo(candidateArray, 0);

        // AD button
        if (ADManager.Instance.isAdReady && GameController.Instance.CurrentGameState == GameState.EGS_Gameplay)
        {
            EnergyBoostButton.gameObject.SetActive(true);
            // Shows the ad boost as VideoAccelerateTick × 1.5 / 60. For example, a tick of 600
            // shows "15".
            string Time = (GlobalDefine.Instance.VideoAccelerateTick * 1.5 / 60).ToString();
            EnergyBoostText.text = string.Format(TableManager.Instance._LocalizationTextTable[2050].textDic[Player.Instance._CurrentLanguage], Time);
        }
        else
        {
            EnergyBoostButton.gameObject.SetActive(false);
        }

        // Only during gameplay are candidate icons and percentages shown. Outside gameplay, each
        // slot gets the generic sprite with no label, sized by the full candidate count.
        if (GameController.Instance.CurrentGameState == GameState.EGS_Gameplay)
        {
            if (ADManager.Instance.isAdReady)
            {
                // The diamond button moves to x = -135 to make room for the visible ad button, and
                // is centred at x = 0 when there is no ad.
                Vector3 tempPos = DiamondBoostButton.transform.localPosition;
                tempPos.x = -135;
                DiamondBoostButton.transform.localPosition = tempPos;
            }
            else
            {
                Vector3 tempPos = DiamondBoostButton.transform.localPosition;
                tempPos.x = 0;
                DiamondBoostButton.transform.localPosition = tempPos;
            }

            int count = 0;
            foreach (KeyValuePair<int, int> entry in nextMonsterPool)
            {
                count += entry.Value;
            }

            for (int i = 0; i < BoostIcon.Count; i++)
            {
                bool isDiscover = false;

                if (nextMonsterPool.Count > i)
                {
                    BoostIcon[i].gameObject.SetActive(true);
                    if (Player.Instance.monsterIllustration[candidateArray[i]].currentState == MonsterState.Discover
                        || Player.Instance.monsterIllustration[candidateArray[i]].currentState == MonsterState.Extinct)
                    {
                        isDiscover = true;
                    }

                    if (isDiscover)
                    {
                        string iconPath = string.Format("MonsterIcon/Icon_{0:000}_Undiscover", candidateArray[i]);
                        Sprite icon = Resources.Load<Sprite>(iconPath);
                        if (icon)
                            BoostIcon[i].sprite = icon;
                    }
                    else
                    {
                        Sprite icon = Resources.Load<Sprite>("TimeLine/NewMonster");
                        if (icon)
                            BoostIcon[i].sprite = icon;
                    }

                    // Uses the same weight-share percentage as the confirm layout, worked out over
                    // the thinned pool.
                    float percentage = (float)nextMonsterPool[candidateArray[i]] / (float)count;
                    BoostIcon[i].GetComponentInChildren<Text>().text = string.Format("{0:0.0%}", percentage);
                }
                else
                {
                    BoostIcon[i].gameObject.SetActive(false);
                }
            }
        }
        else
        {
            for (int i = 0; i < BoostIcon.Count; i++)
            {
                if (Player.Instance._playerData.NextMonsterCandidate.Count > i)
                {
                    BoostIcon[i].gameObject.SetActive(true);
                    // The diamond button is re-centred for every visible slot; the ad button is
                    // already hidden outside gameplay.
                    Vector3 tempPos = DiamondBoostButton.transform.localPosition;
                    tempPos.x = 0;
                    DiamondBoostButton.transform.localPosition = tempPos;

                    Sprite icon = Resources.Load<Sprite>("TimeLine/NewMonster");
                    if (icon)
                    {
                        BoostIcon[i].sprite = icon;
                        // The label is cleared only when the sprite loads; otherwise the old text
                        // stays.
                        BoostIcon[i].GetComponentInChildren<Text>().text = string.Empty;
                    }
                }
                else
                {
                    BoostIcon[i].gameObject.SetActive(false);
                }
            }
        }
    }
}
