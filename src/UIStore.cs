/*
 * Runs the shop screen. It shows coin and energy balances, builds the real-money gem product
 * tiles, and sells energy, windmill levels and bag items for game coins. Awake creates a
 * PaymentManager and starts purchasing setup. OnEnable refreshes labels, rebuilds the gem tiles
 * into StoreGrids and clears IAPInit. Update then polls each frame until the payment side reports
 * initialized; updateIAPStore then writes store prices onto the tiles and binds each tile's button
 * to onClickBuyDiamond with that tile's dictionary key. Coin purchases share one shape: compare
 * GameCoin with a GlobalDefine price, subtract it through a negative gainGameCoin, grant the
 * reward, and open a TextPopUp; without enough coins they show localization entry 2029 instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

/// <summary>
/// OpenUI and CloseUI come from BasicUIController; the override below only logs an analytics event
/// before delegating.
/// </summary>
public class UIStore : BasicUIController
{
    // ================ //
    // UI Declarations  //
    // ================ //

    // Store pages
    public UIPageView Diamondpageview;
    public UIPageView productPageview;

    // Diamond buy page
    public Image DiamondButonSprite;
    /// <summary>
    /// SetPage swaps SelectPageImage and UnselectPageImage between this image and
    /// DiamondButonSprite, so the two tab images always hold opposite sprites.
    /// </summary>
    public Image ProductButtonSprite;
    public Sprite SelectPageImage;
    public Sprite UnselectPageImage;

    // Title text
    public Text TitleText;

    // Pase buttons
    public Button DiamondButton; 
    public Button ProductButton;

    // Total count
    public Text EnergyText;
    public Text CoinText;

    // Energy
    private float _StayTimer = 0.0f;
    public Text SmallEnergyPackTitle;
    public Text SmallEnergyPackContent;
    public Text SmallEnergyPackPrice;
    public Text mediumEnergyPackTitle;
    public Text mediumEnergyPackContent;
    public Text mediumEnergyPackPrice;
    public Text LargeEnergyPackTitle;
    public Text LargeEnergyPackContent;
    public Text LargeEnergyPackPrice;

    // Windmill
    public Image WindmillIcon;
    public Text WindmillText;
    public Text WindmillTitle;
    public Text WindmillContentText;
    public Text WindmillPrice;

    // Meteor
    public Text MeteorTitle;
    public Text MeteorContent;
    public Text MeteorPrice;

    // Cleaner
    public Text CleanerTitle;
    public Text CleanerContent;
    public Text CleanerPrice;

    // DNAStore
    public Text DNAStoreTitle;
    public Text DNAStoreContent;
    public Text DNAStorePrice;

    // Poison
    public Text PosionTitle;
    public Text PosionContent;
    public Text PosionPrice;

    // Warning
    public Text WarnText;


    // ================== //
    // End Of UI Declarations //
    // ================== //

    private bool IAPInit = false;

    /// <summary>
    /// Replaced in Awake with a new instance, so any value assigned in the inspector does not
    /// survive.
    /// </summary>
    public PaymentManager paymentManager;

    public GameObject GemPack001;
    public GameObject GemPack002;
    public GameObject GemPack003;
    public GameObject GemPack004;
    public GameObject GemPack005;
    public GameObject GemPack006;
    public GameObject NewbiePack001;
    public GameObject MeteorPack001;
    public GameObject MeteorPack002;
    public GameObject CleanerPack001;
    public GameObject CleanerPack002;
    public GameObject DNAPack001;
    public GameObject DNAPack002;
    public GameObject EnergyPack001;
    public GameObject EnergyPack002;
    public GameObject SuperUltimatePack;
    public GameObject XmasGiftPack001;
    public GameObject XmasGiftPack002;
    /// <summary>
    /// Each grid takes four tiles: UpdateDiamondProduct parents tile n under StoreGrids[n / 4], so
    /// the nine possible tiles need three grids (indices 0, 1 and 2).
    /// </summary>
    public List<GridLayoutGroup> StoreGrids;
    /// <summary>
    /// Shown or hidden together in OnEnable according to the Christmas campaign check.
    /// </summary>
    public List<GameObject> XmasItem;
    /// <summary>
    /// Keys are the product indexes handed to PaymentManager (GetProductWithIndex,
    /// BuyProductByIndex); values are the tile instances cloned from the pack prefabs, owned and
    /// destroyed by this class.
    /// </summary>
    Dictionary<int, GameObject> GemProducts = new Dictionary<int, GameObject>();

    public GameObject ProbabiltyPanel;

    public bool AllProduct;

    /// <summary>
    /// The two SetMaxPage calls size both page views before any SetPage or MoveToPage call.
    /// </summary>
    void Awake()
    {
        Diamondpageview.SetMaxPage(3);
        productPageview.SetMaxPage(3);

        paymentManager = new PaymentManager();
        // Starts purchasing setup but does not wait for it; IsInitialized is checked later in
        // updateIAPStore and onClickBuyDiamond.
        paymentManager.InitializePurchasing();
    }

	/// <summary>
	/// Runs every time the store object is activated, so prices, campaign items, gem tiles and the
	/// windmill entry reflect the current GlobalDefine and player data on each opening.
	/// </summary>
	void OnEnable()
	{
        TableManager TableManager = TableManager.Instance;

        // The same GlobalDefine values are compared with GameCoin and subtracted in the Buy
        // methods, so each label shows exactly what a purchase deducts.
        SmallEnergyPackPrice.text = "X " + GlobalDefine.Instance.DiamondOfSmallEnergy;
        mediumEnergyPackPrice.text = "X " + GlobalDefine.Instance.DiamondOfMediumEnergy;
        LargeEnergyPackPrice.text = "X " + GlobalDefine.Instance.DiamondOfLargeEnergy;
        MeteorPrice.text = "X " + GlobalDefine.Instance.DiamondOfMeteor;
        CleanerPrice.text = "X " + GlobalDefine.Instance.DiamondOfCleaner;
        DNAStorePrice.text = "X " + GlobalDefine.Instance.DiamondOfStoreDNA;
        PosionPrice.text = "X " + GlobalDefine.Instance.DiamondOfPoison;

        for (int i = 0; i < XmasItem.Count; i++)
        {
            XmasItem[i].SetActive(GlobalDefine.Instance.IsDuringXmasCampaigh());
        }

        // The probability panel always starts hidden when the store opens; OnClickProbabiltyText
        // is the only way to show it.
        CloseProbabiltyText();

        UpdateDiamondProduct();

        updateWindmillItem();
	}

    /// <summary>
    /// Destroys the previous tiles and clones a fresh set in a fixed order: the newbie pack if not
    /// yet bought, each Christmas pack still unbought during the campaign, then the six gem packs.
    /// The running count picks the grid, e.g. with all three optional packs present GemPack001 is
    /// tile 3 (grid 0) and GemPack002 is tile 4 (grid 1).
    /// </summary>
    public void UpdateDiamondProduct()
    {
        // Destroying the old tiles before Clear keeps repeated calls from stacking duplicate tiles
        // in the grids, and Clear is needed because Dictionary.Add throws on a repeated key.
        foreach (KeyValuePair<int, GameObject> entry in GemProducts)
        {
            Destroy(entry.Value);
        }
        GemProducts.Clear();

        int CurrentItemCount = 0;

        // Optional packs are added first so they sit at the top of the first grid, ahead of the
        // fixed gem packs.
        if (!Player.Instance._playerData.NewbiePackPurchased)
        {
            GemProducts.Add(6, Instantiate(NewbiePack001, StoreGrids[CurrentItemCount / 4].transform));
            CurrentItemCount++;
        } 

        if (GlobalDefine.Instance.IsDuringXmasCampaigh() && !Player.Instance._playerData.seasonEventData.IsXmasPack1Purchase)
        {
            GemProducts.Add(16, Instantiate(XmasGiftPack001, StoreGrids[CurrentItemCount / 4].transform));
            CurrentItemCount++;
        }

        if (GlobalDefine.Instance.IsDuringXmasCampaigh() && !Player.Instance._playerData.seasonEventData.IsXmasPack2Purchase)
        {
            GemProducts.Add(17, Instantiate(XmasGiftPack002, StoreGrids[CurrentItemCount / 4].transform));
            CurrentItemCount++;
        }

        // The six gem packs are always added, under keys 0 to 5; the optional packs use keys 6, 16
        // and 17.
        GemProducts.Add(0, Instantiate(GemPack001, StoreGrids[CurrentItemCount / 4].transform));
        CurrentItemCount++;
        GemProducts.Add(1, Instantiate(GemPack002, StoreGrids[CurrentItemCount / 4].transform)); 
        CurrentItemCount++;
        GemProducts.Add(2, Instantiate(GemPack003, StoreGrids[CurrentItemCount / 4].transform)); 
        CurrentItemCount++;
        GemProducts.Add(3, Instantiate(GemPack004, StoreGrids[CurrentItemCount / 4].transform)); 
        CurrentItemCount++;
        GemProducts.Add(4, Instantiate(GemPack005, StoreGrids[CurrentItemCount / 4].transform)); 
        CurrentItemCount++;
        // No increment follows because this is the last tile placed.
        GemProducts.Add(5, Instantiate(GemPack006, StoreGrids[CurrentItemCount / 4].transform));
        // The new tiles have no prices or click listeners yet; clearing the flag makes Update call
        // updateIAPStore again for them.
        IAPInit = false;
    }

    void CheckSpecialProductExsit()
    {
        if (Player.Instance._playerData.SpecialPackInterval < 0)
        {
            Player.Instance._playerData.SpecialPackInterval = 403200;
            Player.Instance._playerData.SpecialPackCountdown = 57600;
            switch(UnityEngine.Random.Range(1,6))
            {
                case 1:
                    if(UnityEngine.Random.value > 0.5f)
                    { 
                        Player.Instance._playerData.SpecialPackIndex = 7;
                    }
                    else
                    {
                        Player.Instance._playerData.SpecialPackIndex = 8;
                    }
                    break;
                case 2:

                    if(UnityEngine.Random.value > 0.5f)
                    {
                        Player.Instance._playerData.SpecialPackIndex = 9;
                    }         
                    else
                    {
                        Player.Instance._playerData.SpecialPackIndex = 10;
                    }         

                    break;
                case 3:

                    if(UnityEngine.Random.value > 0.5f)
                    {
                        Player.Instance._playerData.SpecialPackIndex = 11;
                    }         
                    else
                    {
                        Player.Instance._playerData.SpecialPackIndex = 12;
                    }

                    break;
                case 4:

                    if(UnityEngine.Random.value > 0.5f)
                    {
                        Player.Instance._playerData.SpecialPackIndex = 13;
                    }         
                    else
                    {
                        Player.Instance._playerData.SpecialPackIndex = 14;
                    }     

                    break;
                case 5:
                    Player.Instance._playerData.SpecialPackIndex = 15;
                    break;
                default:
                    Player.Instance._playerData.SpecialPackIndex = 15;
                    break;
            }
        }
     
        if(Player.Instance._playerData.SpecialPackCountdown <= 0)
        {
            Player.Instance._playerData.SpecialPackCountdown = 0;
            Player.Instance._playerData.SpecialPackIndex = 0;
        }
    }

    /// <summary>
    /// Refreshes the balance labels every frame, retries the store-price binding until it succeeds,
    /// and keeps the special pack countdown text current.
    /// </summary>
    void Update()
    {
        _StayTimer += Time.deltaTime;

        EnergyText.text = Player.Instance._playerData.Energy.ToString();
        CoinText.text = Player.Instance._playerData.GameCoin.ToString();

        // updateIAPStore returns without setting IAPInit while payments are still initializing, so
        // this retries once per frame until initialization finishes.
        if (!IAPInit)
        {
            updateIAPStore();
        }

        // Runs only when a special pack index is set and a tile with that key is currently in
        // GemProducts.
        if (Player.Instance._playerData.SpecialPackIndex != 0 && GemProducts.ContainsKey(Player.Instance._playerData.SpecialPackIndex))
        {
            Text[] texts = GemProducts[Player.Instance._playerData.SpecialPackIndex].GetComponentsInChildren<Text>();
            // The stored countdown is scaled by 1.5 and then split into hours, minutes and
            // seconds, e.g. a countdown of 2400 gives 3600, shown as 01:00:00.
            int timer = (int)(Player.Instance._playerData.SpecialPackCountdown * 1.5f);
            int hours   = timer/3600;
            int minutes = timer%3600/60;
            int seconds = timer % 60;

            string displayTimerString = string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, seconds); 
            // Relies on the tile prefab having at least two Text children; the second one in child
            // order gets the localized label plus the timer.
            texts[1].text = TableManager.Instance._LocalizationTextTable[2181].textDic[Player.Instance._CurrentLanguage] + "\n" + displayTimerString;
        }
    }
		
	/// <summary>
	/// Always returns true, whatever the base call does.
	/// </summary>
	public override bool OpenUI()
	{
        AnalyticsManager.Instance.LogEvent(AnalyticsEventCategory.Shop, "EnterShop", string.Empty, 0); 
        base.OpenUI();

		return true;
	}

    /// <summary>
    /// Fills the windmill entry for the next upgrade, or for the current level once the cap is
    /// reached. Both branches read index WindmillLevel-1, so they need WindmillLevel of at least 1.
    /// </summary>
    void updateWindmillItem()
    {
        TableManager TableManager = TableManager.Instance;

        // Levels up to 9 describe the next level's gain; from level 10 on the else branch shows
        // the current totals.
        if (Player.Instance._playerData.WindmillLevel <= 9)
        {
            // The icon is that of the next level, zero-padded to two digits, e.g. level 3 loads
            // "StoreIcon/Icon_windmill_04".
            WindmillIcon.sprite = Resources.Load<Sprite>(string.Format("StoreIcon/Icon_windmill_{0:00}", Player.Instance._playerData.WindmillLevel+1));
            // Gains are shown as the difference between the next level's entry and the current
            // one, e.g. table values 5 then 8 give 3 per tick, displayed as 3*40 = 120.
            int IncreaseTick = GlobalDefine.Instance.EnergyGainPerTick[Player.Instance._playerData.WindmillLevel] - GlobalDefine.Instance.EnergyGainPerTick[Player.Instance._playerData.WindmillLevel-1];
            int IncreaseClick = GlobalDefine.Instance.EnergyGainPerClickWindmill[Player.Instance._playerData.WindmillLevel] - GlobalDefine.Instance.EnergyGainPerClickWindmill[Player.Instance._playerData.WindmillLevel-1];
            WindmillContentText.text = TableManager._LocalizationTextTable[4108].textDic[Player.Instance._CurrentLanguage] 
                + "\n" 
                + String.Format(TableManager._LocalizationTextTable[4110].textDic[Player.Instance._CurrentLanguage], IncreaseTick*40)
                + "\n"
                + String.Format(TableManager._LocalizationTextTable[4111].textDic[Player.Instance._CurrentLanguage], IncreaseClick);

            WindmillText.text = TableManager._LocalizationTextTable[2011].textDic[Player.Instance._CurrentLanguage];
            // The price comes from the same DiamondOfWindmillLevel index that BuyWindmillLevel
            // checks and deducts.
            WindmillPrice.text = "X " +GlobalDefine.Instance.DiamondOfWindmillLevel[Player.Instance._playerData.WindmillLevel-1];
        }
        else
        {
            WindmillIcon.sprite = Resources.Load<Sprite>("StoreIcon/Icon_windmill_10");
            // Shows the current level's absolute per-tick gain (times 40) and per-click gain
            // instead of differences.
            WindmillContentText.text = String.Format(TableManager._LocalizationTextTable[4109].textDic[Player.Instance._CurrentLanguage], GlobalDefine.Instance.EnergyGainPerTick[Player.Instance._playerData.WindmillLevel-1]*40, GlobalDefine.Instance.EnergyGainPerClickWindmill[Player.Instance._playerData.WindmillLevel-1]);                
            WindmillText.text = TableManager._LocalizationTextTable[2034].textDic[Player.Instance._CurrentLanguage];
            WindmillPrice.text = "X " +GlobalDefine.Instance.DiamondOfWindmillLevel[Player.Instance._playerData.WindmillLevel-1];
        }
    }

    /// <summary>
    /// Writes store prices onto each tile and binds its buy button. It sets IAPInit only after a
    /// full pass, so Update calls it again until the payment manager reports initialized.
    /// </summary>
    void updateIAPStore()
    {    
        if (!paymentManager.IsInitialized()) return;

        TableManager TableManager = TableManager.Instance;
        int CurrentItemCount = 0;
        foreach (KeyValuePair<int, GameObject> entry in GemProducts)
        {
            // texts[0] must be the price label in each tile prefab; the Update countdown uses
            // texts[1] of the same tile.
            Text[] texts = entry.Value.GetComponentsInChildren<Text>();

            Product product = paymentManager.GetProductWithIndex(entry.Key);

            // A tile whose index yields no product keeps its prefab price text but still gets a
            // click listener below.
            if (product != null)
            {
                // 價錢
                texts[0].text = product.metadata.localizedPriceString;
            }

            Button button = entry.Value.GetComponentInChildren<Button>();

            if (button != null)
            {
                // The foreach variable is a fresh copy per iteration in current C#, so each lambda
                // captures its own tile's key rather than the last one.
                button.onClick.AddListener(() => {  
                    this.onClickBuyDiamond(entry.Key);
                } );
            }

            CurrentItemCount++;
        }  

        // Listeners are added once per tile set; UpdateDiamondProduct builds new tiles and clears
        // the flag, so earlier listeners are destroyed together with their tiles.
        IAPInit = true;
    }

    /// <summary>
    /// Logs leaving the shop and the time on the visible page before CloseUI, since the page view's
    /// active state is read here.
    /// </summary>
    public void onClickClose()
    {
        AnalyticsManager.Instance.LogEvent(AnalyticsEventCategory.Shop, "LeaveShop", string.Empty, 0);
        if(Diamondpageview.gameObject.activeSelf)
        {
            // _StayTimer is cast to long, so the logged time is in whole seconds, e.g. 12.8
            // becomes 12.
            AnalyticsManager.Instance.LogTimingEvent(AnalyticsEventCategory.FieldGuide.ToString(), (long)_StayTimer, "InShop", "Gem");
        }
        else
        {
            AnalyticsManager.Instance.LogTimingEvent(AnalyticsEventCategory.FieldGuide.ToString(), (long)_StayTimer, "InShop", "Item");
        }
        CloseUI();
    }

    // GEM

    public void onClickBuyDiamond(int index)
    {
        // Taps before payment setup completes do nothing; no message is shown.
        if (paymentManager.IsInitialized())
        {
            paymentManager.BuyProductByIndex(index);
        }
    }

    // Energy
	public void BuySmallEnergy()
	{
        // Energy packs differ only in price, energy amount (50000, 320000, 500000) and effect
        // count (5, 10, 20).
        if (Player.Instance._playerData.GameCoin >= GlobalDefine.Instance.DiamondOfSmallEnergy)
        {
            // The analytics value is the coin balance before the deduction on the next line.
            AnalyticsManager.Instance.LogEvent(AnalyticsEventCategory.Shop, "BuyEnergy1", string.Empty, Player.Instance._playerData.GameCoin);
            Player.Instance.gainGameCoin(-GlobalDefine.Instance.DiamondOfSmallEnergy);
            Player.Instance.gainEnergy(50000);
            // The int overload of Random.Range excludes the upper bound, so the effect starts at
            // an x from 100 to 999 and y -100.
            UIManager.Instance.PlayEnergyEffect(new Vector3(UnityEngine.Random.Range(100,1000),-100.0f, 0.0f), 5);
            AudioManager.Instance.PlayPurchaseSoundEffect();
        }
        else
        {
            // Failure path: only the popup opens, and neither coins nor energy change.
            TextPopUp textPopUp = UIManager.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp);
            textPopUp.OpenUI();
            textPopUp.show(TableManager.Instance._LocalizationTextTable[2029].textDic[Player.Instance._CurrentLanguage]);
        }
	}

    public void BuyMediumEnergy()
    {
        if (Player.Instance._playerData.GameCoin >= GlobalDefine.Instance.DiamondOfMediumEnergy)
        {
            AnalyticsManager.Instance.LogEvent(AnalyticsEventCategory.Shop, "BuyEnergy2", string.Empty, Player.Instance._playerData.GameCoin);
            Player.Instance.gainGameCoin(-GlobalDefine.Instance.DiamondOfMediumEnergy);
            Player.Instance.gainEnergy(320000);
            UIManager.Instance.PlayEnergyEffect(new Vector3(UnityEngine.Random.Range(100,1000),-100.0f, 0.0f), 10);
            AudioManager.Instance.PlayPurchaseSoundEffect();
        }
        else
        {
            TextPopUp textPopUp = UIManager.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp);
            textPopUp.OpenUI();
            textPopUp.show(TableManager.Instance._LocalizationTextTable[2029].textDic[Player.Instance._CurrentLanguage]);
        }
    }

    public void BuyLargeEnergy()
    {
        if (Player.Instance._playerData.GameCoin >= GlobalDefine.Instance.DiamondOfLargeEnergy)
        {
            AnalyticsManager.Instance.LogEvent(AnalyticsEventCategory.Shop, "BuyEnergy3", string.Empty, Player.Instance._playerData.GameCoin);
            Player.Instance.gainGameCoin(-GlobalDefine.Instance.DiamondOfLargeEnergy);
            Player.Instance.gainEnergy(500000);
            UIManager.Instance.PlayEnergyEffect(new Vector3(UnityEngine.Random.Range(100,1000),-100.0f, 0.0f), 20);
            AudioManager.Instance.PlayPurchaseSoundEffect();
        }
        else
        {
            TextPopUp textPopUp = UIManager.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp);
            textPopUp.OpenUI();
            textPopUp.show(TableManager.Instance._LocalizationTextTable[2029].textDic[Player.Instance._CurrentLanguage]);
        }
    }

    // PRODUCT
    public void BuyWindmillLevel()
    {
        // The price lookup at index WindmillLevel-1 runs before the level cap test, so it is read
        // even at level 10.
        if (Player.Instance._playerData.GameCoin >= GlobalDefine.Instance.DiamondOfWindmillLevel[Player.Instance._playerData.WindmillLevel-1] 
            && Player.Instance._playerData.WindmillLevel < 10)
        {
            
            // Moves the cloud and focuses the main camera on it, then plays the emotion, smoke and
            // sound before the store closes.
            CloudManager.Instance.MoveTo(new Vector3(6.75f,3.5f,-10.0f), 1.5f, true);
            Camera.main.GetComponent<MoveCamera>().CameraFocus(CloudManager.Instance.CloudObject.gameObject, 3.4f, 1.5f);

            CloudManager.Instance.SetEmotion(CloudEmotion.YeahPose);
            CloudManager.Instance.playSmokeEffect();
            AudioManager.Instance.PlayWindmillLevelUpSoundEffect();
            
            AnalyticsManager.Instance.LogEvent(AnalyticsEventCategory.Shop, "BuyWindmill", string.Empty, Player.Instance._playerData.GameCoin);
            // Coins are taken at the old level's price before the level is incremented; swapping
            // these two lines would charge the next level's price.
            Player.Instance.gainGameCoin(-GlobalDefine.Instance.DiamondOfWindmillLevel[Player.Instance._playerData.WindmillLevel-1]);
            Player.Instance._playerData.WindmillLevel++;

            AnalyticsManager.Instance.LogEvent(AnalyticsEventCategory.Shop, "AfterWindmill", string.Empty, Player.Instance._playerData.WindmillLevel);
            // Refreshes the windmill entry for the new level before closing, so it is already
            // correct when the store opens again.
            updateWindmillItem();
            CloseUI();
        }
        else if (Player.Instance._playerData.WindmillLevel >= 10)
        {
            TextPopUp textPopUp = UIManager.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp);
            textPopUp.OpenUI();
            textPopUp.show(TableManager.Instance._LocalizationTextTable[2033].textDic[Player.Instance._CurrentLanguage]);
        }
        else
        {
            TextPopUp textPopUp = UIManager.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp);
            textPopUp.OpenUI();
            textPopUp.show(TableManager.Instance._LocalizationTextTable[2029].textDic[Player.Instance._CurrentLanguage]);
        }
    }

    public void BuyMeteor()
    {
        // Item purchases add one item to the bag, close the store, and then open a popup whose
        // callbacks are OnConfirmMeteor and OnWarningItemBag.
        if (Player.Instance._playerData.GameCoin >= GlobalDefine.Instance.DiamondOfMeteor)
        {
            AnalyticsManager.Instance.LogEvent(AnalyticsEventCategory.Shop, "BuyMeteorite", string.Empty, Player.Instance._playerData.GameCoin);
            Player.Instance.gainGameCoin(-GlobalDefine.Instance.DiamondOfMeteor);
            ItemBagManager.Instance.UpdateBag((int)SolriRo.ItemId.Meteor, 1);
            // CloseUI runs before the popup opens, so the popup is shown without the store behind
            // it.
            CloseUI();

            TextPopUp textPopUp = UIManager.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp);
            textPopUp.OpenUI();
            textPopUp.show(TableManager.Instance._LocalizationTextTable[2032].textDic[Player.Instance._CurrentLanguage], OnConfirmMeteor, OnWarningItemBag, true, false, false);
        }
        else
        { 
            TextPopUp textPopUp = UIManager.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp);
            textPopUp.OpenUI();
            textPopUp.show(TableManager.Instance._LocalizationTextTable[2029].textDic[Player.Instance._CurrentLanguage]);
        }
    }

    public void BuyConch()
    {
        // Unlike the item purchases above, this one and BuyXmasGift keep the store open and pass
        // no callbacks to the popup.
        if (Player.Instance._playerData.GameCoin >= GlobalDefine.Instance.DiamondOfConch)
        {
            AnalyticsManager.Instance.LogEvent(AnalyticsEventCategory.Shop, "BuyConch", string.Empty, Player.Instance._playerData.GameCoin);
            Player.Instance.gainGameCoin(-GlobalDefine.Instance.DiamondOfConch);
            ItemBagManager.Instance.UpdateBag(8, 1);

            TextPopUp textPopUp = UIManager.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp);
            textPopUp.OpenUI();
            textPopUp.show(TableManager.Instance._LocalizationTextTable[2097].textDic[Player.Instance._CurrentLanguage]);
        }
        else
        {
            TextPopUp textPopUp = UIManager.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp);
            textPopUp.OpenUI();
            textPopUp.show(TableManager.Instance._LocalizationTextTable[2029].textDic[Player.Instance._CurrentLanguage]);
        }
    }

    public void BuyXmasGift()
    {
        if (Player.Instance._playerData.GameCoin >= GlobalDefine.Instance.DiamondOfGiftBox)
        {
            AnalyticsManager.Instance.LogEvent(AnalyticsEventCategory.Shop, "BuyXmasGift", string.Empty, Player.Instance._playerData.GameCoin);
            Player.Instance.gainGameCoin(-GlobalDefine.Instance.DiamondOfGiftBox);
            // One purchase adds 3 of item 2012 to the bag.
            ItemBagManager.Instance.UpdateBag(2012, 3);

            TextPopUp textPopUp = UIManager.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp);
            textPopUp.OpenUI();
            textPopUp.show(TableManager.Instance._LocalizationTextTable[2097].textDic[Player.Instance._CurrentLanguage]);
        }
        else
        {
            TextPopUp textPopUp = UIManager.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp);
            textPopUp.OpenUI();
            textPopUp.show(TableManager.Instance._LocalizationTextTable[2029].textDic[Player.Instance._CurrentLanguage]);
        }
    }
    
    /// <summary>
    /// Puts the game in the meteor control state, turns monster touch colliders off, shows the grid
    /// around the camera and hides parts of the home screen.
    /// </summary>
    public void OnConfirmMeteor()
    {
        GameController.Instance.CurrentControlState = ControlState.ECS_ControlMeteor;
        MonsterViewManager.Instance.SetMonsterTouchColliderEnable(false);
        // The camera position is divided by 1.49 and 1.71 and truncated toward zero, e.g. x 4.5
        // gives 3 (4.5 / 1.49 ≈ 3.02) and x -0.9 gives 0.
        int xIndex = (int)(Camera.main.transform.position.x / 1.49f);
        int yIndex = (int)(Camera.main.transform.position.y / 1.71f);
        UIManager.Instance.worldMapGrid.DisplayVisibleGrid(xIndex, yIndex, true);
        UIManager.Instance.HideHomeScreen(true, false, true);
    }
    
    public void BuyMonsterClock()
    {

    }

    /// <summary>
    /// Page 0 shows the gem page view; any other value shows the product page view. Either way the
    /// shown view returns to its first page and the two tab images are swapped.
    /// </summary>
    public void SetPage(int page)
    {
        // Restarts the timer so onClickClose reports only the time spent on the page chosen here.
        _StayTimer = 0.0f;
        if(page == 0)
        {
            AnalyticsManager.Instance.gaV4.LogScreen("ShopGem");
            Diamondpageview.gameObject.SetActive(true);
            productPageview.gameObject.SetActive(false);
            Diamondpageview.MoveToPage(0);
            DiamondButonSprite.sprite = UnselectPageImage;
            ProductButtonSprite.sprite = SelectPageImage;
             
        }
        else
        {
            AnalyticsManager.Instance.gaV4.LogScreen("ShopItem");
            Diamondpageview.gameObject.SetActive(false);
            productPageview.gameObject.SetActive(true);
            productPageview.MoveToPage(0);
            DiamondButonSprite.sprite = SelectPageImage;
            ProductButtonSprite.sprite = UnselectPageImage;
        }
    }

    

    /// <summary>
    /// Same flow as BuyMeteor, but no analytics event is logged.
    /// </summary>
    public void BuyCleaner()
    {
        if (Player.Instance._playerData.GameCoin >= GlobalDefine.Instance.DiamondOfCleaner)
        {
            Player.Instance.gainGameCoin(-GlobalDefine.Instance.DiamondOfCleaner);
            ItemBagManager.Instance.UpdateBag((int)SolriRo.ItemId.DNAclean, 1);
            CloseUI();

            TextPopUp textPopUp = UIManager.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp);
            textPopUp.OpenUI();
            textPopUp.show(TableManager.Instance._LocalizationTextTable[2068].textDic[Player.Instance._CurrentLanguage], OnConfirmCleaner, OnWarningItemBag, true, false, false);
        }
        else
        {   
            TextPopUp textPopUp = UIManager.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp);
            textPopUp.OpenUI();
            textPopUp.show(TableManager.Instance._LocalizationTextTable[2029].textDic[Player.Instance._CurrentLanguage]);
        }
    }

    /// <summary>
    /// Same steps as OnConfirmMeteor with the cleaner control state; monster touch colliders stay
    /// off and the grid call passes true.
    /// </summary>
    public void OnConfirmCleaner()
    {
        GameController.Instance.CurrentControlState = ControlState.ECS_ControlCleaner;
        MonsterViewManager.Instance.SetMonsterTouchColliderEnable(false);
        int xIndex = (int)(Camera.main.transform.position.x / 1.49f);
        int yIndex = (int)(Camera.main.transform.position.y / 1.71f);
        UIManager.Instance.worldMapGrid.DisplayVisibleGrid(xIndex, yIndex, true);
        UIManager.Instance.HideHomeScreen(true, false, true);
    }

    /// <summary>
    /// Same purchase flow as BuyMeteor, adding the DNArestore item and confirming through
    /// OnConfirmDNAStore.
    /// </summary>
    public void OnClickBuyStoreDNA()
    {
        if (Player.Instance._playerData.GameCoin >= GlobalDefine.Instance.DiamondOfStoreDNA)
        {
            AnalyticsManager.Instance.LogEvent(AnalyticsEventCategory.Shop, "BuyDNAStore", string.Empty, Player.Instance._playerData.GameCoin);
            Player.Instance.gainGameCoin(-GlobalDefine.Instance.DiamondOfStoreDNA);
            ItemBagManager.Instance.UpdateBag((int)SolriRo.ItemId.DNArestore, 1);
            CloseUI();

            TextPopUp textPopUp = UIManager.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp);
            textPopUp.OpenUI();
            textPopUp.show(TableManager.Instance._LocalizationTextTable[2100].textDic[Player.Instance._CurrentLanguage], OnConfirmDNAStore, OnWarningItemBag, true, false, false);
        }
        else
        {
            TextPopUp textPopUp = UIManager.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp);
            textPopUp.OpenUI();
            textPopUp.show(TableManager.Instance._LocalizationTextTable[2029].textDic[Player.Instance._CurrentLanguage]);
        }
    }

    /// <summary>
    /// Unlike the meteor and cleaner confirmations, this turns monster touch colliders on and
    /// passes false to DisplayVisibleGrid.
    /// </summary>
    public void OnConfirmDNAStore()
    {
        GameController.Instance.CurrentControlState = ControlState.ECS_ControlStoreDNA;
        MonsterViewManager.Instance.SetMonsterTouchColliderEnable(true);
        int xIndex = (int)(Camera.main.transform.position.x / 1.49f);
        int yIndex = (int)(Camera.main.transform.position.y / 1.71f);
        UIManager.Instance.worldMapGrid.DisplayVisibleGrid(xIndex, yIndex, false);
        UIManager.Instance.HideHomeScreen(true, false, true);
    }

    /// <summary>
    /// Same purchase flow as OnClickBuyStoreDNA, adding the Poison item and confirming through
    /// OnConfirmPoison.
    /// </summary>
    public void OnClickBuyPoison()
    {
        if (Player.Instance._playerData.GameCoin >= GlobalDefine.Instance.DiamondOfPoison)
        {
            AnalyticsManager.Instance.LogEvent(AnalyticsEventCategory.Shop, "BuyPoison", string.Empty, Player.Instance._playerData.GameCoin);
            Player.Instance.gainGameCoin(-GlobalDefine.Instance.DiamondOfPoison);
            ItemBagManager.Instance.UpdateBag((int)SolriRo.ItemId.Poison, 1);
            CloseUI();

            TextPopUp textPopUp = UIManager.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp);
            textPopUp.OpenUI();
            textPopUp.show(TableManager.Instance._LocalizationTextTable[2101].textDic[Player.Instance._CurrentLanguage], OnConfirmPoison, OnWarningItemBag, true, false, false);
        }
        else
        {
            TextPopUp textPopUp = UIManager.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp);
            textPopUp.OpenUI();
            textPopUp.show(TableManager.Instance._LocalizationTextTable[2029].textDic[Player.Instance._CurrentLanguage]);
        }
    }

    public void OnConfirmPoison()
    {
        // Matches OnConfirmDNAStore apart from the control state: colliders on and false for the
        // grid display.
        GameController.Instance.CurrentControlState = ControlState.ECS_Poison;
        MonsterViewManager.Instance.SetMonsterTouchColliderEnable(true);
        int xIndex = (int)(Camera.main.transform.position.x / 1.49f);
        int yIndex = (int)(Camera.main.transform.position.y / 1.71f);
        UIManager.Instance.worldMapGrid.DisplayVisibleGrid(xIndex, yIndex, false);
        UIManager.Instance.HideHomeScreen(true, false, true);
    }

    /// <summary>
    /// Given as the second callback to every item-purchase popup; it only pushes localization entry
    /// 2160 as a message.
    /// </summary>
    public void OnWarningItemBag()
    {
        UIManager.Instance.PushMessage(TableManager.Instance._LocalizationTextTable[2160].textDic[Player.Instance._CurrentLanguage]);
    }

    /// <summary>
    /// Shows the panel until CloseProbabiltyText runs or OnEnable hides it on the next opening.
    /// </summary>
    public void OnClickProbabiltyText()
    {
        ProbabiltyPanel.SetActive(true);
    }

    public void CloseProbabiltyText()
    {
        ProbabiltyPanel.SetActive(false);
    }
}
