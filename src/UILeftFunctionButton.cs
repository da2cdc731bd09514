/*
 * Side button column on the main screen, refreshed every frame. Update writes the next-monster
 * countdown and shows the Pride and Xmas buttons only in gameplay during their campaigns. It also
 * shows the mission button while a mission exists and turns on the clock reminder when the search
 * state is Answer. The click handlers each open one screen through UIManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILeftFunctionButton : BasicUIController {
	public Text lastTimeText;
	public GameObject ClockLayout;
	public GameObject MissionLayout;
	public GameObject PrideLayout;
	public GameObject XmasLayoutButton;
	public Animator FunctionButtonAnimator;
	public GameObject Grid;

	public GameObject MonsterClockReminder;
	// Use this for initialization
	void Start () {
		ClockLayout.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		//check time:
        Player player = Player.Instance;
		if (player._playerData.NextMonsterData == null)
		{
			lastTimeText.text = "--:--";
        }
		else if (Player.Instance._playerData.NextMonsterState == SearchMonsterState.Wait)
		{
			// For example, 3725 seconds gives 1 h 2 min 5 s and shows "01:02:05", while 125
			// seconds shows "02:05". At zero or below, the text keeps its last value.
			int deltaTime = (int)player.GetNextMonsterTime();
			if (deltaTime > 0)
			{
				int hour = deltaTime / 3600;
				int minutes = (deltaTime % 3600) / 60;
				int second = (deltaTime % 3600) % 60;
				if (hour <= 0)
				{
					lastTimeText.text = string.Format("{0:00}:{1:00}", minutes, second);
				}
				else
				{
					lastTimeText.text = string.Format("{0:00}:{1:00}:{2:00}", hour, minutes, second);
				}
			}
		}
		else
		{
			lastTimeText.text = "00:00";
		}
		PrideLayout.SetActive(false);
		if (GameController.Instance.CurrentGameState == GameState.EGS_Gameplay
			&& GlobalDefine.Instance.IsDuringPrideCampaign())
		{
			PrideLayout.SetActive(true);
		}
		XmasLayoutButton.SetActive(false);
		if (GameController.Instance.CurrentGameState == GameState.EGS_Gameplay
			&& GlobalDefine.Instance.IsDuringXmasCampaigh())
		{
			XmasLayoutButton.SetActive(true);
		}
		if (player._playerData.missionData.missionType == MissionType.None)
		{
			MissionLayout.SetActive(false);
		}
		else
		{
			// Deactivating then reactivating runs the layout's OnDisable and OnEnable callbacks
			// again on every frame while a mission exists.
			MissionLayout.SetActive(false);
			MissionLayout.SetActive(true);
		}

		if (Singleton<Player>.Instance._playerData.NextMonsterState == SearchMonsterState.Answer)
		{
			MonsterClockReminder.SetActive(true);
		}
		else
		{
			MonsterClockReminder.SetActive(false);
		}
	}

    public void OnClickClock()
    {
        UIManager.Instance.GetUIController<UIMonsterClock>(UITAG.MonsterClock).OpenUI();
        
    }

	public void OnClickMission()
	{
		UIMissionLayout ml = UIManager.Instance.GetUIController<UIMissionLayout>(UITAG.Mission);
		ml.OpenUI();
	}

	public void HideButton(bool isHide)
	{
		FunctionButtonAnimator.SetBool("Hide", isHide);
	}

	public void OnClickUIXmas()
	{
		// The campaign is checked again on click, so a button left from an earlier frame cannot
		// open the screen after the campaign ends.
		if (GlobalDefine.Instance.IsDuringXmasCampaigh())
		{
			UIManager.Instance.GetUIController<UIXmas>(UITAG.Xmas).OpenUI();
		}
	}

	public void OnClickUINewYear()
	{
		UIManager.Instance.GetUIController<UINewYear>(UITAG.ChineseNewYear).OpenUI();
	}

	public void OnClickUIPride()
	{
		UIManager.Instance.GetUIController<UIPrideLayout>(UITAG.PrideLayout).OpenUI();
	}
}
