/*
 * Central scene UI hub, reached as a singleton. It holds panel and effect-prefab references,
 * spawns one-off effects, and tracks a single open normal panel in CurrentOpenedNormalUI.
 * AddToOpenedUIStack and RemoveFromOpenedUIStack switch the GameController control state, the blur
 * and the home-screen buttons together. Messages queued by PushMessage are shown one at a time by
 * Update through the TextPopUp controller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
//UGUI messy Class
public class UIManager : Singleton<UIManager>
{
	public GameObject blurMask;
	public Sprite tileGrid1;
	public Sprite tileGrid2;

	public GameObject RainAnimation;
	public GameObject SunAnimation;

	public GameObject textMessage;
	public GameObject InfoPanel;

	public UIHomeScreen HomeScreen;


	public GainEffectArea gainEffect;

	public GameObject itemGainEffectPrefab;

	public WorldMapGrid worldMapGrid;

	public UILoading loading;

	//Time line
	public TimeLineUIController timeLineUI;

	public GameObject shineEffectPrefab;

	public GameObject snapEffectPrefab;

	public GameObject ClockEffectPrefab;

	public GameObject MangifierEffectPrefab;

	public GameObject RainStateCover;

	public UIHintLabel hintLabel;

	public GameObject loadingMask;

	// skip layout
	public Button SkipButton;

	/// <summary>
	/// First-in, first-out queue of popup texts: PushMessage appends and PopMessage shows and
	/// removes index 0.
	/// </summary>
	public List<string> _messageList = new List<string>();

	//new
	public List<GameObject> UIControllers;

	/// <summary>
	/// The one tracked panel; UITAG.None means no panel is open.
	/// </summary>
	public UITAG CurrentOpenedNormalUI;

	private float deltaTime;
	private float fps;

	public void init()
	{
		InfoPanel.SetActive(false);
		blurMask.SetActive(false);

		loadingMask.SetActive(true);

		refreshEnergy();
		refreshCoin();
	}

	public void Update()
	{
		// Exponential moving average of the frame time, weighting each new frame by 0.1. Steady
		// 0.05 s frames settle fps at 20. After the first 0.05 s frame the average is only 0.005,
		// so fps reads 200 and then converges.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
		fps = 1.0f / deltaTime;

		// popup message
		if (_messageList.Count > 0 && Singleton<GameController>.Instance.CurrentControlState == ControlState.ECS_None && Singleton<GameController>.Instance.CurrentGameState == GameState.EGS_Gameplay)
		{
			var textPopUp = Singleton<UIManager>.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp);

			if (!textPopUp.gameObject.activeSelf)
			{
				PopMessage();
			}
		}
	}

	public void refreshEnergy()
	{
		HomeScreen.SetTargetEnergy(Player.Instance._playerData.Energy);
	}

	public void refreshCoin()
	{
		HomeScreen.SetTargetCoin(Player.Instance._playerData.GameCoin);
	}

	public void setBlur(bool isShow)
	{
		// Blur is refused under 25 smoothed fps, for example at the 20 fps of steady 0.05 s
		// frames. Before the first Update, fps is still 0, so blur is refused then too.
		if (fps < 25.0f)
		{
			isShow = false;
		}
		blurMask.SetActive(isShow);
	}

	public void PlayEnergyEffect(Vector3 position, int count)
	{
		gainEffect.PlayGainEnergyEffect(position, count);
	}

	public void PlayCoinEffect(Vector3 position, int count)
	{
		gainEffect.PlayGainCoinEffect(position, count);
	}

	public void PlayItemGainEffect(Vector3 position, int id)
	{
		// Ids missing from the item table spawn nothing.
		if (!Singleton<TableManager>.Instance._ItemTable.ContainsKey(id))
		{
			return;
		}

		var effectGameObject = GameObject.Instantiate(itemGainEffectPrefab, this.gameObject.transform);
		effectGameObject.transform.position = position;

		var effectImage = effectGameObject.GetComponentInChildren<Image>();
		var tableData = Singleton<TableManager>.Instance._ItemTable[id];

		// Falls back to ItemIcon/NotFound when the item's image is not found in Resources.
		var icon = Resources.Load<Sprite>("ItemIcon/" + tableData.ImageName);

		if (icon != null)
		{
			effectImage.sprite = icon;
		}
		else
		{
			var notFoundIcon = Resources.Load<Sprite>("ItemIcon/NotFound");
			effectImage.sprite = notFoundIcon;
		}
	}

	public void setTextmessage(Vector3 worldPos, string str)
	{
		// Viewport coordinates (0–1) are scaled by the screen size to get pixels. For example,
		// (0.5, 0.5) on a 1920x1080 screen gives (960, 540), which is used directly as the
		// element's position.
		var viewportPos = Camera.main.WorldToViewportPoint(worldPos);
		float posx = viewportPos.x * Screen.width;
		float posy = viewportPos.y * Screen.height;
		GameObject go = Instantiate(textMessage);
		go.transform.SetParent(this.gameObject.transform);
		go.transform.position = new Vector3(posx, posy, -10);
		go.transform.localScale = Vector3.one;
		go.GetComponent<Animator>().SetTrigger("Show");
		go.GetComponentInChildren<Text>().text = str;
	}

	public void OpenLoading()
	{
		loading.OpenUI();
	}

	public void CloseLoading()
	{
		loading.CloseUI();
	}

	public bool isLoadingOpened()
	{
		return loading.gameObject.activeSelf;
	}

	public void playShineEffect()
	{
		GameObject.Instantiate(shineEffectPrefab, this.gameObject.transform);
	}

	public void playClockEffect()
	{
		GameObject.Instantiate(ClockEffectPrefab, this.gameObject.transform);
	}

	public void playMangifierEffect(Vector3 position)
	{
		GameObject go = Instantiate(MangifierEffectPrefab);
		go.transform.position = position;
	}


	//UI logic
	public void HideHomeScreen(bool HommScreen, bool RightButton, bool LeftButton)
	{
		GetUIController<UIHomeScreen>(UITAG.HomeScreen).HideMainScreen(HommScreen);
		GetUIController<UIFunctionButton>(UITAG.FunctionButton).HideButton(RightButton);
		GetUIController<UILeftFunctionButton>(UITAG.LeftfunctionButton).HideButton(LeftButton);
	}


	//call if need
	public T GetUIController<T>(UITAG tag)
	{
		// The list is indexed by the numeric UITAG value, so its order in the scene must match the
		// enum order.
		return UIControllers[(int)tag].GetComponent<T>();
	}

	public void CloseCurrentOpenedUIStack()
	{
		if (CurrentOpenedNormalUI == UITAG.None)
			return;

		UIControllers[(int)CurrentOpenedNormalUI].GetComponent<BasicUIController>().CloseUI();
	}

	/// <summary>
	/// Returns false and changes nothing if the tag is already the open one. Otherwise it replaces
	/// the tracked panel without closing the previous one. The camera puts control in snapshot mode
	/// with no blur; other panels get cover mode with blur.
	/// </summary>
	public bool AddToOpenedUIStack(UITAG tag)
	{
		if (CurrentOpenedNormalUI == tag)
			return false;

		if (tag == UITAG.Camrea)
		{
			Singleton<GameController>.Instance.CurrentControlState = ControlState.ECS_Snapshot;
		}
		else
		{
			Singleton<GameController>.Instance.CurrentControlState = ControlState.ECS_CoverNormalUI;

			setBlur(true);
		}

		// HIDE ALL MAIN SCREEN ui
		HideHomeScreen(true, true, true);

		CurrentOpenedNormalUI = tag;

		return true;
	}

	/// <summary>
	/// Only the currently tracked tag releases the state. Any other tag returns false and leaves
	/// the control state, the blur and the home screen as they are.
	/// </summary>
	public bool RemoveFromOpenedUIStack(UITAG tag)
	{
		if (CurrentOpenedNormalUI == tag)
		{
			CurrentOpenedNormalUI = UITAG.None;
			Singleton<GameController>.Instance.CurrentControlState = ControlState.ECS_None;

			// Show ALL MAIN SCREEN ui
			HideHomeScreen(false, false, false);

			setBlur(false);

			return true;
		}

		return false;
	}

	//V4
	public  void onClickTimeLineUI()
	{
		Dictionary<DateTime, TimeLineData> dic = examTimeLineDic();
		// The timeline opens only when at least one entry is recent.
		if (dic.Count > 0)
		{
			//show TimeLineUI
			GetUIController<TimeLineUIController>(UITAG.Timeline).OpenUI();
		}
	}

	public Dictionary<DateTime, TimeLineData> examTimeLineDic()
	{
		Dictionary<DateTime, TimeLineData> dic = new Dictionary<DateTime, TimeLineData>();
		if (Singleton<TimeLineManager>.Instance.timeLineDic != null)
		{
			// Future timestamps give a negative span, so they are kept as well.
			foreach (var element in Singleton<TimeLineManager>.Instance.timeLineDic)
			{
				//忽略24小時之前的條目
				if (DateTime.Now.Subtract(element.Key) < new TimeSpan(24, 0, 0))
				{
					//剔除24小時之前的數據
					dic.Add(element.Key, element.Value);
				}
			}
		}
		return dic;
	}

	public void onClickHideTimeLine()
	{
		GetUIController<TimeLineUIController>(UITAG.Timeline).CloseUI();
	}

	public void setRainStateCover(bool visible)
	{
		RainStateCover.SetActive(visible);
	}

	public void closeLoadingMask()
	{
		loadingMask.GetComponent<Animator>().SetTrigger("FadeOut");
	}

	/// <summary>
	/// The skip button: skips the opening while it plays.
	/// </summary>
	public void OnClickSkip()
	{
		GameController gameController = Singleton<GameController>.Instance;

		// Skip is forwarded only during the opening state while an opening object exists;
		// otherwise the click does nothing.
		if (Singleton<GameController>.Instance.CurrentGameState == GameState.EGS_Opening && gameController.OpeningObject != null)
		{
			gameController.OpeningObject.GetComponent<OpeningManager>().Skip();
		}
	}

	public void RemoveSkipButton()
	{
		if (SkipButton != null)
		{
			Destroy(SkipButton.gameObject);
			// Cleared after destroying, so a second call does nothing.
			SkipButton = null;
		}
	}


	/// <summary>
	/// Push something can show on the UI
	/// </summary>
	/// <param name="message"> The information </param>
	public void PushMessage(string message)
	{
		_messageList.Add(message);
	}

	public void PopMessage()
	{
		if (_messageList.Count > 0)
		{
			var textPopUp = Singleton<UIManager>.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp);
			textPopUp.OpenUI();

			// The popup is opened before the text is set. The message leaves the queue only after
			// it has been handed to the popup.
			textPopUp.show(_messageList[0], null, null, true, true, true);

			_messageList.RemoveAt(0);
		}
	}

	public void OnClickInfomationButton()
	{
		this.GetUIController<UIInformation>(UITAG.UIInformation).OpenUI();
	}

	public void OnClickCominationPanel()
	{
		this.GetUIController<UICombinePanel>(UITAG.UICombination).OpenUI();
	}
}
