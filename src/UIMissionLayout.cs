/*
 * Mission panel that fills itself from the player's current mission each time OpenUI runs.
 * UpdateMission first chooses the buttons and the reward display, then sets the icon and text by
 * mission type, and finally sets the title and text by completion, overwriting part of what the
 * type branch wrote. Giving up goes through a TextPopUp confirmation to OnConfirmGiveUp, which
 * clears the mission. Confirming claims the reward only when the mission is complete. All texts
 * come from the localization table in the player's current language.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIMissionLayout : BasicUIController
{
    public Text Title;
    public Text Mission;
    public Image Icon;

    public Text ConfirmText;
    public Text CancelText;
    public Text RewardText;
    public Image DiamondIcon;
	public Image EnergyIcon;
    public Text RewardCount;

    public Button CancelButton;
    public Button ConfirmButton;
    public Button RewardButton;

    public Text HeightText;
    public Text FoodText;
    public GameObject RecoverLayout;
	public Image GroundIcon;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public override bool OpenUI()
    {
        // The base open runs first and the content is refreshed afterwards, so every opening shows
        // the mission as it currently stands.
        base.OpenUI();
        UpdateMission();
        return true;
    }

    private void UpdateMission()
    {
        // With no mission, every field keeps whatever the last opening wrote.
        if (Player.Instance._playerData.missionData.missionType == MissionType.None)
            return;

        bool isComplete = Player.Instance._playerData.missionData.IsMissionComplete;

        // Incomplete missions offer cancel and confirm; complete ones offer only the reward
        // button.
        CancelButton.gameObject.SetActive(!isComplete);
        ConfirmButton.gameObject.SetActive(!isComplete);
        RewardButton.gameObject.SetActive(isComplete);
        // Hidden by default; only the Recover branch turns it back on.
        RecoverLayout.SetActive(false);

        // The diamond reward takes precedence. With diamonds 5 and energy 3, only the diamond icon
        // and "X 5" show. With neither reward, both icons and the count are hidden.
        if (Player.Instance._playerData.missionData.missionDiamondReward > 0)
        {
            DiamondIcon.gameObject.SetActive(true);
            EnergyIcon.gameObject.SetActive(false);
            RewardCount.gameObject.SetActive(true);
            RewardCount.text = "X " + Player.Instance._playerData.missionData.missionDiamondReward.ToString();
        }
        else if (Player.Instance._playerData.missionData.missionEnergyReward > 0)
        {
            DiamondIcon.gameObject.SetActive(false);
            EnergyIcon.gameObject.SetActive(true);
            RewardCount.gameObject.SetActive(true);
            RewardCount.text = "X " + Player.Instance._playerData.missionData.missionEnergyReward.ToString();
        }
        else
        {
            DiamondIcon.gameObject.SetActive(false);
            EnergyIcon.gameObject.SetActive(false);
            RewardCount.gameObject.SetActive(false);
            RewardCount.text = "X " + Player.Instance._playerData.missionData.missionEnergyReward.ToString();
        }


        if (Player.Instance._playerData.missionData.missionType == MissionType.FindAnimal)
        {
            // The id is padded to three digits, so id 7 loads MonsterIcon/Icon_007. The animal's
            // name key is 1000 + id (1007); the name is lowercased and inserted into the format
            // string under key 2083.
            string iconPath = string.Format("MonsterIcon/Icon_{0:000}", Player.Instance._playerData.missionData.missionID);
            Sprite sprite = Resources.Load<Sprite>(iconPath);
            // A missing sprite leaves the previous icon in place; the same check guards every load
            // below.
            if (sprite)
            {
                Icon.sprite = sprite;
            }

            var animalNameString = Singleton<TableManager>.Instance._LocalizationTextTable[1000 + Player.Instance._playerData.missionData.missionID].textDic[Player.Instance._CurrentLanguage];
            string missionString = string.Format(Singleton<TableManager>.Instance._LocalizationTextTable[2083].textDic[Player.Instance._CurrentLanguage], animalNameString.ToLower());
            Mission.text = missionString;
        }
        else if (Player.Instance._playerData.missionData.missionType == MissionType.Bottle)
        {
            // Ids 2 and 4 use the first bottle icon, and every other id uses the second.
            if (Player.Instance._playerData.missionData.missionID == 2 || Player.Instance._playerData.missionData.missionID == 4)
            {
                Sprite sprite = Resources.Load<Sprite>("MissionIcon/MissionIcon1");
                if (sprite)
                {
                    Icon.sprite = sprite;
                }
            }
            else
            {
                Sprite sprite = Resources.Load<Sprite>("MissionIcon/MissionIcon2");
                if (sprite)
                {
                    Icon.sprite = sprite;
                }
            }
            // Bottle and Letter missions share text key 2084.
            var missionString = Singleton<TableManager>.Instance._LocalizationTextTable[2084].textDic[Player.Instance._CurrentLanguage];
            Mission.text = missionString;
        }
        else if (Player.Instance._playerData.missionData.missionType == MissionType.LittleSomething)
        {
            // The icon number is 3 + id, so id 2 loads MissionIcon5.
            Sprite sprite = Resources.Load<Sprite>("MissionIcon/MissionIcon" + (3 + Player.Instance._playerData.missionData.missionID));
            if (sprite)
            {
                Icon.sprite = sprite;
            }
            var missionString = Singleton<TableManager>.Instance._LocalizationTextTable[2096].textDic[Player.Instance._CurrentLanguage];
            Mission.text = missionString;
        }
        else if (Player.Instance._playerData.missionData.missionType == MissionType.Letter || Player.Instance._playerData.missionData.missionType == MissionType.FinalLetter)
        {
            Sprite sprite = Resources.Load<Sprite>("MissionIcon/MissionIcon3");
            if (sprite)
            {
                Icon.sprite = sprite;
            }
            var missionString = Singleton<TableManager>.Instance._LocalizationTextTable[2084].textDic[Player.Instance._CurrentLanguage];
            Mission.text = missionString;
        }
        else if (Player.Instance._playerData.missionData.missionType == MissionType.RedEnvelope)
        {
            // While the mission is incomplete, the completion block below replaces this Title with
            // key 2076. Once the mission is complete, that block sets these same values again.
            Title.text = Singleton<TableManager>.Instance._LocalizationTextTable[2148].textDic[Player.Instance._CurrentLanguage];
            Mission.text = Singleton<TableManager>.Instance._LocalizationTextTable[2149].textDic[Player.Instance._CurrentLanguage];
            Sprite sprite = Resources.Load<Sprite>("MissionIcon/MissionIcon9");
            if (sprite)
            {
                Icon.sprite = sprite;
            }
            DiamondIcon.gameObject.SetActive(false);
            EnergyIcon.gameObject.SetActive(false);
            RewardCount.text = string.Empty;
        }
        else if (Player.Instance._playerData.missionData.missionType == MissionType.Conch)
        {
            // Key 2076 is the same title the completion block sets while the mission is
            // incomplete.
            Title.text = Singleton<TableManager>.Instance._LocalizationTextTable[2076].textDic[Player.Instance._CurrentLanguage];
            Mission.text = Singleton<TableManager>.Instance._LocalizationTextTable[2179].textDic[Player.Instance._CurrentLanguage];
            Sprite sprite = Resources.Load<Sprite>("MissionIcon/MissionIcon10");
            if (sprite)
            {
                Icon.sprite = sprite;
            }
            DiamondIcon.gameObject.SetActive(false);
            EnergyIcon.gameObject.SetActive(false);
            RewardCount.text = string.Empty;
        }
        else if (Player.Instance._playerData.missionData.missionType == MissionType.Recover)
        {
            // Uses the undiscovered variant of the monster icon, so id 12 loads
            // MonsterIcon/Icon_012_Undiscover.
            string iconPath = string.Format("MonsterIcon/Icon_{0:000}_Undiscover", Player.Instance._playerData.missionData.missionID);
            Sprite sprite = Resources.Load<Sprite>(iconPath);

            if (sprite)
            {
                Icon.sprite = sprite;
            }


            // The monster row supplies the height range, food and ground flags for the recover
            // layout. Height is shown as "lower-upper", for example "3-5".
            var tableData = Singleton<TableManager>.Instance.GetMonsterTableByID(Player.Instance._playerData.missionData.missionID);
            RecoverLayout.SetActive(true);
            HeightText.text = tableData.HeightLowerBound.ToString() + "-" + tableData.HeightUpperBound.ToString();
            FoodText.text = tableData.Food.ToString();
			// GroundCondition runs parallel to the ground panel's TileGroundTypeIcon, and later
			// true flags overwrite earlier ones. Flags {true, false, true} show icon 2. With no
			// true flag, the icon stays unchanged.
			for (int i = 0; i < tableData.GroundCondition.Length;i++)
			{
				if (tableData.GroundCondition[i] == true)
				{
					GroundIcon.sprite = Singleton<UIManager>.Instance.GetUIController<UIGroundInfoPanel>(UITAG.GroundInfo).TileGroundTypeIcon[i];
				}
			}

            var missionString = Singleton<TableManager>.Instance._LocalizationTextTable[2161].textDic[Player.Instance._CurrentLanguage];
            Mission.text = missionString;
        }

        // Runs after the type branches, so the Title set here replaces any Title they set.
        if (!isComplete)
        {
            Title.text = Singleton<TableManager>.Instance._LocalizationTextTable[2076].textDic[Player.Instance._CurrentLanguage];

        }
        else
        {
            // Only Letter gets random letter text; FinalLetter falls through to the generic
            // completion title and text.
            if (Player.Instance._playerData.missionData.missionType == MissionType.Letter)
            {
                Title.text = Singleton<TableManager>.Instance._LocalizationTextTable[2077].textDic[Player.Instance._CurrentLanguage];

                if (Player.Instance._playerData.IsEnd)
                {
                    int text_length;
                    // A Random.value above 0.8, about one time in five, picks from keys 8101–8103;
                    // otherwise it picks from 8001–8013. The integer Range excludes its upper
                    // bound.
                    float rand = Random.value;

                    if (rand > 0.8f)
                    {
                        text_length = Random.Range(8101, 8104);//1-3
                    }
                    else
                    {
                        text_length = Random.Range(8001, 8014);//1-13
                    }
                    var missionString = Singleton<TableManager>.Instance._LocalizationTextTable[text_length].textDic[Player.Instance._CurrentLanguage];
                    Mission.text = missionString;
                }
                else
                {
                    int text_length;
                    // Before the end is reached, only keys 8001–8010 are drawn.
                    text_length = Random.Range(8001, 8011);//1-10
                    var missionString = Singleton<TableManager>.Instance._LocalizationTextTable[text_length].textDic[Player.Instance._CurrentLanguage];
                    Mission.text = missionString;
                }
            }
            else if (Player.Instance._playerData.missionData.missionType == MissionType.RedEnvelope)
            {
                Title.text = Singleton<TableManager>.Instance._LocalizationTextTable[2148].textDic[Player.Instance._CurrentLanguage];
                Mission.text = Singleton<TableManager>.Instance._LocalizationTextTable[2149].textDic[Player.Instance._CurrentLanguage];
                Sprite sprite = Resources.Load<Sprite>("MissionIcon/MissionIcon9");
                if (sprite)
                {
                    Icon.sprite = sprite;
                }
                DiamondIcon.gameObject.SetActive(false);
                EnergyIcon.gameObject.SetActive(false);
                RewardCount.text = string.Empty;
            }
            else
            {
                // Every other completed type shares title 2077 and text 2085.
                Title.text = Singleton<TableManager>.Instance._LocalizationTextTable[2077].textDic[Player.Instance._CurrentLanguage];
                Mission.text = Singleton<TableManager>.Instance._LocalizationTextTable[2085].textDic[Player.Instance._CurrentLanguage];
            }
        }
    }

    public void OnGiveUpMission()
    {
        // The mission is dropped only through OnConfirmGiveUp, which is passed to the popup as its
        // callback.
        TextPopUp textPopUp = Singleton<UIManager>.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp);
        textPopUp.OpenUI();
        textPopUp.show(Singleton<TableManager>.Instance._LocalizationTextTable[2082].textDic[Player.Instance._CurrentLanguage], OnConfirmGiveUp, null, true, false, true);
    }

    private void OnConfirmGiveUp()
    {
        // The report is sent before CleanMission, while the mission data is still set. Mission
        // views are marked dirty afterwards so they refresh.
        Player.Instance._playerData.missionData.SendGAData("skip");

        Player.Instance._playerData.missionData.CleanMission();
        Singleton<MissionViewManager>.Instance.SetViewDirty();

        CloseUI();

    }

    public void OnClickConfirm()
    {
        // The reward is claimed only for a complete mission; the panel closes either way.
        if (Player.Instance._playerData.missionData.IsMissionComplete)
        {
            Player.Instance._playerData.missionData.GetReward();
        }


        CloseUI();

    }
}
