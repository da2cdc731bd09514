/*
 * Drives one popup that shows a single ship event at a time and sends the player's answer back to
 * EventViewManager. SetPage first hides every layout. It then turns on the layout for the event
 * type, fills Content from the localization table in the player's language, and stores the type in
 * CurrentShowType. OnClickConfirm and OnClickCancel both switch on that stored type, so SetPage
 * must run before either button is used. The Gardener case also leaves its chosen combination in
 * CombineDataCache for the confirm call, and the hotel contract branch gets its price from
 * GetHotelPrice and spends it in BuyHotelBack.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIShipEventLayout : BasicUIController
{

	public Text Content;
	public GameObject ApeLayout;
	public GameObject RecycleLayout;
	public GameObject CompositionLayout;
	public GameObject HotelLayout;
	public GameObject HotelContractLayout;
	public GameObject TourGroupLayout;
	public GameObject MonsterHunterLayout;
	public GameObject GoodShipLayout;
	public GameObject GardenerLayout;
	/// <summary>
	/// Set at the end of SetPage and read by both click handlers to pick the EventViewManager call;
	/// a None page returns early and leaves the previous value in place.
	/// </summary>
	private ShipEventType CurrentShowType;
	public Image TourGroupImage;
	/// <summary>
	/// Indexed directly by terrain in the tour group case, up to index 9, so it needs at least ten
	/// sprites; unmatched terrain picks any index at random.
	/// </summary>
	public List<Sprite> TourGroupSprite;
	public Image HunterTargetImage;
	public GameObject SelectPanel;
	public ScrollRect SelectScrollView;
	/// <summary>
	/// Icons built by SetScrollView; each call destroys and clears the previous ones before filling
	/// the list again.
	/// </summary>
	public List<GameObject> SelectObject = new List<GameObject>();

	public Image CombineTargetSprite;
	/// <summary>
	/// Combination picked when the Gardener page opens; it is reset to null first, so a page with
	/// no candidate leaves nothing for OnClickConfirm to send.
	/// </summary>
	private CombineGroundData CombineDataCache;
	
	public Image GardenerImage;
	/// <summary>
	/// Indexed 0 to 5 by combination type in the Gardener case.
	/// </summary>
	public List<Sprite> GardenerSprite;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	/// <summary>
	/// Shows the page for one event type; None closes the UI at once without touching any layout or
	/// CurrentShowType.
	/// </summary>
	public void SetPage(ShipEventType type)
	{
		if(type == ShipEventType.None)
		{
			CloseUI();
			return;
		}
		// All layouts and the selection panel are hidden first, so each branch below only
		// reactivates what it needs; a type with no case leaves everything hidden.
		ApeLayout.SetActive(false);
		RecycleLayout.SetActive(false);
		CompositionLayout.SetActive(false);
		HotelLayout.SetActive(false);
		TourGroupLayout.SetActive(false);
		MonsterHunterLayout.SetActive(false); 
		GoodShipLayout.SetActive(false);
		SelectPanel.SetActive(false);
		HotelContractLayout.SetActive(false);
		GardenerLayout.SetActive(false);
		switch(type)
		{
			case ShipEventType.Ape: 
				ApeLayout.SetActive(true);
				Content.text = Singleton<TableManager>.Instance._LocalizationTextTable[2008].textDic[Singleton<Player>.Instance._CurrentLanguage];
				break;
			case ShipEventType.Recycle: RecycleLayout.SetActive(true); break;
			case ShipEventType.Hotel: 
				// OnClickConfirm repeats this HasEvent check, so the contract layout here pairs
				// with BuyHotelBack there and the plain hotel layout pairs with OnConfirmHotel.
				if(Singleton<Player>.Instance._EventManager.HasEvent(IslandEventType.Hotel))
				{
					// The localized text is a format string whose placeholder receives the clamped
					// hotel price, for example 60 when the event parameter is 50.
					Content.text = string.Format( Singleton<TableManager>.Instance._LocalizationTextTable[2078].textDic[Singleton<Player>.Instance._CurrentLanguage],GetHotelPrice()); 
					HotelContractLayout.SetActive(true);
				}
				else
				{
					HotelLayout.SetActive(true);
					Content.text = Singleton<TableManager>.Instance._LocalizationTextTable[2007].textDic[Singleton<Player>.Instance._CurrentLanguage]; 
				}

				break;
			case ShipEventType.MonsterHunter: 
				MonsterHunterLayout.SetActive(true); 
				// The text is set before the null check, so a missing event cache still shows the
				// message but the image keeps whatever sprite it already had.
				Content.text = Singleton<TableManager>.Instance._LocalizationTextTable[2058].textDic[Singleton<Player>.Instance._CurrentLanguage]; 
			
				EventData HunterData = Singleton<Player>.Instance._EventManager._EventDataCache;
				if(HunterData == null)
				{
					break;
				}
				// The parameter is zero-padded to three digits, so 7 loads MonsterIcon/Icon_007
				// and 123 loads MonsterIcon/Icon_123.
				string path = string.Format("MonsterIcon/Icon_{0:000}",HunterData.Parameter);
				Sprite sp =  Resources.Load<Sprite>(path);
				HunterTargetImage.sprite = sp;
				break;
			case ShipEventType.Composition: CompositionLayout.SetActive(true); break;
			case ShipEventType.TourGroup: 
			{
				EventData TourGroupData = Singleton<Player>.Instance._EventManager._EventDataCache;
				TourGroupLayout.SetActive(true);
				// Without event data the text falls back to entry 2152, which is also used for
				// coordinates (4,1) and for any coordinate not listed below.
				if(TourGroupData == null)
				{
					Content.text = Singleton<TableManager>.Instance._LocalizationTextTable[2152].textDic[Singleton<Player>.Instance._CurrentLanguage];
				}
				else if(TourGroupData.Coordinate_x == 4 && TourGroupData.Coordinate_y ==1)
				{
					Content.text = Singleton<TableManager>.Instance._LocalizationTextTable[2152].textDic[Singleton<Player>.Instance._CurrentLanguage];
				}
				else if(TourGroupData.Coordinate_x == 9 && TourGroupData.Coordinate_y ==4)
				{
					Content.text = Singleton<TableManager>.Instance._LocalizationTextTable[2154].textDic[Singleton<Player>.Instance._CurrentLanguage];
				}
				else if(TourGroupData.Coordinate_x == 8 && TourGroupData.Coordinate_y ==7)
				{
					Content.text = Singleton<TableManager>.Instance._LocalizationTextTable[2153].textDic[Singleton<Player>.Instance._CurrentLanguage];
				}
				else if(TourGroupData.Coordinate_x == 12 && TourGroupData.Coordinate_y ==7)
				{
					Content.text = Singleton<TableManager>.Instance._LocalizationTextTable[2155].textDic[Singleton<Player>.Instance._CurrentLanguage];
				}
				else if(TourGroupData.Coordinate_x == 12 && TourGroupData.Coordinate_y ==4)
				{
					Content.text = Singleton<TableManager>.Instance._LocalizationTextTable[2156].textDic[Singleton<Player>.Instance._CurrentLanguage];
				}
				else if(TourGroupData.Coordinate_x == 17 && TourGroupData.Coordinate_y ==3)
				{
					Content.text = Singleton<TableManager>.Instance._LocalizationTextTable[2158].textDic[Singleton<Player>.Instance._CurrentLanguage];
				}
				else if(TourGroupData.Coordinate_x == 17 && TourGroupData.Coordinate_y ==7)
				{
					Content.text = Singleton<TableManager>.Instance._LocalizationTextTable[2157].textDic[Singleton<Player>.Instance._CurrentLanguage];
				}
				else
				{
					Content.text = Singleton<TableManager>.Instance._LocalizationTextTable[2152].textDic[Singleton<Player>.Instance._CurrentLanguage];
				}

				// The tile is looked up only when event data exists; a null tile goes to the
				// random sprite branch.
				TileGround T = TourGroupData != null ? Singleton<Player>.Instance.GetTileByCoordinate(TourGroupData.Coordinate_x,TourGroupData.Coordinate_y) : null;
				if(T != null)
				{
					// The four variants of each terrain family share one sprite, while Rock and
					// Lake are single types.
					if(T._TileGroundData._CurrentGroundType == GroundType.EGT_Bush_1 ||
						T._TileGroundData._CurrentGroundType == GroundType.EGT_Bush_2 ||
						T._TileGroundData._CurrentGroundType == GroundType.EGT_Bush_3 ||
						T._TileGroundData._CurrentGroundType == GroundType.EGT_Bush_4)
					{
						TourGroupImage.sprite = TourGroupSprite[1];
					}
					else if(T._TileGroundData._CurrentGroundType == GroundType.EGT_Desert_1 ||
						T._TileGroundData._CurrentGroundType == GroundType.EGT_Desert_2 ||
						T._TileGroundData._CurrentGroundType == GroundType.EGT_Desert_3 ||
						T._TileGroundData._CurrentGroundType == GroundType.EGT_Desert_4)
					{
						TourGroupImage.sprite = TourGroupSprite[2];
					}
					else if(T._TileGroundData._CurrentGroundType == GroundType.EGT_Forest_1 ||
						T._TileGroundData._CurrentGroundType == GroundType.EGT_Forest_2 ||
						T._TileGroundData._CurrentGroundType == GroundType.EGT_Forest_3 ||
						T._TileGroundData._CurrentGroundType == GroundType.EGT_Forest_4)
					{
						TourGroupImage.sprite = TourGroupSprite[0];
					}
					else if(T._TileGroundData._CurrentGroundType == GroundType.EGT_Grassland_1 ||
						T._TileGroundData._CurrentGroundType == GroundType.EGT_Grassland_2 ||
						T._TileGroundData._CurrentGroundType == GroundType.EGT_Grassland_3 ||
						T._TileGroundData._CurrentGroundType == GroundType.EGT_Grassland_4)
					{
						TourGroupImage.sprite = TourGroupSprite[3];
					}
					else if(T._TileGroundData._CurrentGroundType == GroundType.EGT_HighGrassland_1 ||
						T._TileGroundData._CurrentGroundType == GroundType.EGT_HighGrassland_2 ||
						T._TileGroundData._CurrentGroundType == GroundType.EGT_HighGrassland_3 ||
						T._TileGroundData._CurrentGroundType == GroundType.EGT_HighGrassland_4)
					{
						TourGroupImage.sprite = TourGroupSprite[4];
					}
					else if(T._TileGroundData._CurrentGroundType == GroundType.EGT_Rainforest_1 ||
						T._TileGroundData._CurrentGroundType == GroundType.EGT_Rainforest_2 ||
						T._TileGroundData._CurrentGroundType == GroundType.EGT_Rainforest_3 ||
						T._TileGroundData._CurrentGroundType == GroundType.EGT_Rainforest_4)
					{
						TourGroupImage.sprite = TourGroupSprite[6];
					}
					else if(T._TileGroundData._CurrentGroundType == GroundType.EGT_Seaside_1 ||
						T._TileGroundData._CurrentGroundType == GroundType.EGT_Seaside_4 ||
						T._TileGroundData._CurrentGroundType == GroundType.EGT_Seaside_3 ||
						T._TileGroundData._CurrentGroundType == GroundType.EGT_Seaside_2)
					{
						TourGroupImage.sprite = TourGroupSprite[9];
					}
					else if(T._TileGroundData._CurrentGroundType == GroundType.EGT_SmallForest_1 ||
						T._TileGroundData._CurrentGroundType == GroundType.EGT_SmallForest_2 ||
						T._TileGroundData._CurrentGroundType == GroundType.EGT_SmallForest_3 ||
						T._TileGroundData._CurrentGroundType == GroundType.EGT_SmallForest_4)
					{
						TourGroupImage.sprite = TourGroupSprite[8];
					}
					else if(T._TileGroundData._CurrentGroundType == GroundType.EGT_Rock )
					{
						TourGroupImage.sprite = TourGroupSprite[7];
					}
					else if(T._TileGroundData._CurrentGroundType == GroundType.EGT_Lake)
					{
						TourGroupImage.sprite = TourGroupSprite[5];
					}
					else
					{
						// Random.Range with int arguments excludes the upper bound, so this can
						// return any index from 0 to Count - 1.
						TourGroupImage.sprite = TourGroupSprite[UnityEngine.Random.Range(0,TourGroupSprite.Count)];
					}
				}else
				{
					TourGroupImage.sprite = TourGroupSprite[UnityEngine.Random.Range(0,TourGroupSprite.Count)];
				}
				
			}
			break;
			case ShipEventType.GoodShip:
			{
				GoodShipLayout.SetActive(true);
				if(Singleton<Player>.Instance._EventManager.isSuperGoodShipReady())
				{
					// Both branches use the same text entry and differ only in the energy table.
					// The windmill level is a 1-based index, so level 1 reads element 0.
					Content.text = string.Format(Singleton<TableManager>.Instance._LocalizationTextTable[2036].textDic[Singleton<Player>.Instance._CurrentLanguage], Singleton<GlobalDefine>.Instance.EnergyPerSuperGoodShip[Singleton<Player>.Instance._playerData.WindmillLevel -1]);
				}
				else
				{
					Content.text = string.Format(Singleton<TableManager>.Instance._LocalizationTextTable[2036].textDic[Singleton<Player>.Instance._CurrentLanguage], Singleton<GlobalDefine>.Instance.EnergyPerADReward[Singleton<Player>.Instance._playerData.WindmillLevel -1]);
				}
			}
			break;
			case ShipEventType.Gardener: 
			{
				GardenerLayout.SetActive(true); 
				// Tiles are shuffled and then every tile is scanned. Each tile with a non-empty
				// combination list overwrites the cache with a random entry of its own, so the
				// last such tile in shuffled order decides the pick.
				List<TileGround> TileList = GlobalDefine.ShuffleList<TileGround>(Singleton<Player>.Instance.GetAllTileGround());
				CombineDataCache = null;
				foreach(TileGround T in TileList)
				{
					List<CombineGroundData> CombineList = T.GetCombineList();
					if(CombineList.Count>0)
					{
						CombineDataCache = CombineList[UnityEngine.Random.Range(0,CombineList.Count)];
					}
				}
				if(CombineDataCache != null)
				{
					// The icon array is indexed by the integer value of the combination's
					// GroundType.
					CombineTargetSprite.sprite = Singleton<UIManager>.Instance.GetUIController<UIGroundInfoPanel>(UITAG.GroundInfo).TileGroundTypeIcon[(int)CombineDataCache.CombineType];
					// The energy cost is asked of the first tile but is computed over the whole
					// tile list of the combination.
					int count = CombineDataCache.TileList[0].GetCombineEnergyRequirement(CombineDataCache.TileList, CombineDataCache.CombineType);
					Content.text = string.Format(Singleton<TableManager>.Instance._LocalizationTextTable[2080].textDic[Singleton<Player>.Instance._CurrentLanguage], count); 
					
					// A combination type not listed here leaves the gardener image showing its
					// previous sprite.
					if(CombineDataCache.CombineType == GroundType.EGT_Oasis_1) GardenerImage.sprite = GardenerSprite[0];
					else if(CombineDataCache.CombineType == GroundType.EGT_SacredForest_1 ||CombineDataCache.CombineType == GroundType.EGT_SacredForest7_1) GardenerImage.sprite = GardenerSprite[1];
					else if(CombineDataCache.CombineType == GroundType.EGT_Savanna_1 ||CombineDataCache.CombineType == GroundType.EGT_Savanna7_1) GardenerImage.sprite = GardenerSprite[2];
					else if(CombineDataCache.CombineType == GroundType.EGT_Swamp_1) GardenerImage.sprite = GardenerSprite[3];
					else if(CombineDataCache.CombineType == GroundType.EGT_Volcanic_1) GardenerImage.sprite = GardenerSprite[4];
					else if(CombineDataCache.CombineType == GroundType.EGT_SnowField_1) GardenerImage.sprite = GardenerSprite[5];
					// Averages the tile positions. Tiles at x = 0, 2 and 4 give x = 2, and the -5
					// offset below moves the focus point to x = -3; the cast to Vector2 then drops
					// z.
					Vector3 AvgPos = Vector3.zero;
					foreach(TileGround T in CombineDataCache.TileList)
					{
						AvgPos += T.transform.position;
					}
					AvgPos = AvgPos / CombineDataCache.TileList.Count;
					TileGround firstTile = CombineDataCache.TileList[0];
					Camera.main.GetComponent<MoveCamera>().CameraFocus((Vector2)(AvgPos + new Vector3(-5,0,0)),7f,1.5f);
					// The area grid is anchored on the first tile's coordinates.
					Singleton<UIManager>.Instance.worldMapGrid.DisplayAreaGrid(firstTile._CoorX,firstTile._CoorY,CombineDataCache);
				}
				else
				{
					// When no tile offers a combination, the event is cancelled and the popup
					// closed; CurrentShowType still becomes Gardener afterwards.
					Singleton<EventViewManager>.Instance.OnCancelGardener();
					CloseUI();
				}
			}
			break;

		}
		CurrentShowType = type;
	}

	/// <summary>
	/// Sends the confirm call for the stored page type, then closes through the base class; Recycle
	/// and Composition only close.
	/// </summary>
	public void OnClickConfirm()
	{
		switch(CurrentShowType)
		{
			case ShipEventType.Ape: 
				Singleton<EventViewManager>.Instance.OnConfirmApe(); 
				break;
			case ShipEventType.Recycle: break;
			case ShipEventType.Hotel: 
				if(Singleton<Player>.Instance._EventManager.HasEvent(IslandEventType.Hotel))
				{
					BuyHotelBack();
				}
				else
				{
					Singleton<EventViewManager>.Instance.OnConfirmHotel();
				}
				break;
			case ShipEventType.MonsterHunter: 
				Singleton<EventViewManager>.Instance.OnConfirmMonsterHunter(); 
				break;
			case ShipEventType.Composition: break;
			case ShipEventType.TourGroup: 
				Singleton<EventViewManager>.Instance.OnConfirmTourGroup(); 
				break;
			case ShipEventType.GoodShip:
				Singleton<EventViewManager>.Instance.OnConfirmGoodShip(); 

				break;
			case ShipEventType.Gardener: 
				// Only a combination found by SetPage is sent; with a null cache the popup just
				// closes.
				if(CombineDataCache != null)
				{
					Singleton<EventViewManager>.Instance.OnConfirmGardenerEvent(CombineDataCache);
				}
				break;

		}
		base.CloseUI();
		


	}
	/// <summary>
	/// Rebuilds the page for whatever event ship EventViewManager currently holds.
	/// </summary>
	public void RefreshPage()
	{
		SetPage(Singleton<EventViewManager>.Instance._CurrentEventShip);

	}



	/// <summary>
	/// Sends the matching cancel call for the stored page type, closes the popup, and then marks
	/// the event view dirty.
	/// </summary>
	public void OnClickCancel()
	{
		switch(CurrentShowType)
		{
			case ShipEventType.Ape: Singleton<EventViewManager>.Instance.OnCancelApe(); break;
			case ShipEventType.Recycle: break;
			case ShipEventType.Hotel: Singleton<EventViewManager>.Instance.OnCancelHotel(); break;
			case ShipEventType.MonsterHunter: Singleton<EventViewManager>.Instance.OnCancelMonsterHunter(); break;
			case ShipEventType.Composition: break;
			case ShipEventType.TourGroup: Singleton<EventViewManager>.Instance.OnCancelTourGroup(); break;
			case ShipEventType.GoodShip: break;
			case ShipEventType.Gardener: Singleton<EventViewManager>.Instance.OnCancelGardener(); break;

		}
		CloseUI();
		Singleton<EventViewManager>.Instance.isEventViewDirty = true;

	}
	public void onClickClose()
	{
		// Camera x and y are divided by 1.49 and 1.71 and truncated toward zero to get the grid
		// cell used as the center; for example x = 10 gives 6.71, then 6.
		int centerX =(int)(Camera.main.transform.position.x/1.49f) ;
		int centerY = (int)(Camera.main.transform.position.y/1.71f) ;
		Singleton<UIManager>.Instance.worldMapGrid.DisplayVisibleGrid(centerX,centerY,false);
		CloseUI();

	}
	/// <summary>
	/// Rebuilds the selection list for a type. Old icons are destroyed, new 150 x 150 icons are
	/// parented under the scroll content, and then all of them are laid out in one column.
	/// </summary>
	public void SetScrollView(ShipEventType type)
	{
		for(int i=0;i<SelectObject.Count;i++)
		{
			Destroy(SelectObject[i]);
		}
		SelectObject.Clear();
		switch(type)
		{
			case ShipEventType.Composition:break;
			case ShipEventType.Recycle:
				// Adds one icon per recycle table row whose target item exists in the item table,
				// loaded from ItemIcon/ plus the item's image name.
				foreach(KeyValuePair<int,RecycleData> R in Singleton<TableManager>.Instance._RecycleTable)
				{
					GameObject item = new GameObject();
					Image ima = item.AddComponent<Image>();
					Button  btn = item.AddComponent<Button>();
					// The item and its components are already created before this check, so a
					// skipped row destroys them.
					if(!Singleton<TableManager>.Instance._ItemTable.ContainsKey(R.Value.TargetItemID))
					{
						Destroy(item);
						continue;
					}
					ItemTableData itd = Singleton<TableManager>.Instance._ItemTable[R.Value.TargetItemID];
					Sprite SP = Resources.Load<Sprite>("ItemIcon/" + itd.ImageName);
					ima.sprite = SP;
					item.GetComponent<RectTransform>().SetParent(SelectScrollView.content.transform);
					item.SetActive(true);
					item.GetComponent<RectTransform>().sizeDelta = new Vector2(150,150);
					SelectObject.Add(item);
					
				}
				break;
			case ShipEventType.MonsterHunter: 
				// Adds one icon per monster table entry that the player owns at least one of;
				// every other entry is destroyed right after it is created.
				foreach(KeyValuePair<int,MonsterTableData> M in Singleton<TableManager>.Instance._MonsterTable)
				{
					GameObject item = new GameObject();
					Image ima = item.AddComponent<Image>();
					Button  btn = item.AddComponent<Button>();
					if(Singleton<Player>.Instance.GetMonsterDataByID(M.Key).Count <=0)
					{
						Destroy(item);
						continue;
					}
					string path = string.Format("MonsterIcon/Icon_{0:000}",M.Key);
					Sprite sp =  Resources.Load<Sprite>(path);
					ima.sprite = sp;
					item.GetComponent<RectTransform>().SetParent(SelectScrollView.content.transform);
					item.SetActive(true);
					item.GetComponent<RectTransform>().sizeDelta = new Vector2(150,150);
					SelectObject.Add(item);
				}
				break;

		}
		// Rows are 120 apart and centered on zero. With 3 items the y values are -120, 0 and 120,
		// and the content height below is 360; with no items the height becomes 0.
		for(int i=0;i<SelectObject.Count;i++)
		{
			SelectObject[i].GetComponent<RectTransform>().anchoredPosition = new Vector3(15,(i * 120) - ((SelectObject.Count) * 60) + 60,0);
		}
		SelectScrollView.content.sizeDelta = new Vector2(150,SelectObject.Count *120);
	}

	/// <summary>
	/// Returns 0 when there is no hotel event. Otherwise it returns the event parameter plus 10,
	/// clamped to 20..90, so 5 gives 20, 50 gives 60 and 100 gives 90.
	/// </summary>
	public int GetHotelPrice()
	{
		EventData E =  Singleton<Player>.Instance._EventManager.GetEventData(IslandEventType.Hotel);
		if(E== null)
		{
			return 0;
		}
		else
		{
			int price = E.Parameter + 10;
			if(price > 90)
			{
				price = 90;
			}
			else if(price < 20)
			{
				price = 20;
			}
			return price;
		}
	}

	/// <summary>
	/// Buys the hotel back when the player can pay the current price. A price of 0, which comes
	/// from a missing hotel event, passes whenever the coin count is not negative.
	/// </summary>
	public void BuyHotelBack()
	{
		int price = GetHotelPrice();
		if(Singleton<Player>.Instance._playerData.GameCoin >= price)
		{
			// Coins are deducted first, and the hotel effect is then cleared from every tile that
			// has it, not only from the event tile.
			Singleton<Player>.Instance.gainGameCoin(-price);
			Singleton<AudioManager>.Instance.PlayPurchaseSoundEffect();
			foreach(TileGround T in Singleton<Player>.Instance.GetAllTileGround())
			{
				if(T.HasEffect(TileGroundEffectType.Hotel))
				{
					T.RemoveEffect(TileGroundEffectType.Hotel);
				}
			}
			EventData TheEventData = Singleton<Player>.Instance._EventManager.GetEventData(IslandEventType.Hotel);
			if(TheEventData != null)
			{
				// Marking the event expired and focusing the camera both need the event data, so
				// both are skipped if the data is gone.
				TheEventData._Expired = true;
				TileGround Ground = Singleton<Player>.Instance.GetTileByCoordinate(TheEventData.Coordinate_x,TheEventData.Coordinate_y);
				if(Ground!=null)
				{
					Camera.main.GetComponent<MoveCamera>().CameraFocus(Ground.gameObject,3.4f,1.5f);
				}
			}
			Singleton<EventViewManager>.Instance.isEventViewDirty = true;
			CloseUI();
			TextPopUp TPP = Singleton<UIManager>.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp);
			TPP.OpenUI();
			TPP.show(Singleton<TableManager>.Instance._LocalizationTextTable[2097].textDic[Singleton<Player>.Instance._CurrentLanguage], null, null, true, true, true);
			Singleton<EventViewManager>.Instance.isEventViewDirty = true;
			// The success popup is already open when the event manager is reset.
			Singleton<Player>.Instance._EventManager.ResetOnAnswer();

		}
		else
		{
			// With too few coins, only the warning popup is shown and nothing is spent.
			TextPopUp TPP = Singleton<UIManager>.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp);
			TPP.OpenUI();
			TPP.show(Singleton<TableManager>.Instance._LocalizationTextTable[2029].textDic[Singleton<Player>.Instance._CurrentLanguage], null, null, true, true, true);
		}
		CloseUI();
	}
}
