/*
 * Ending choice panel. OnEnable fills both button labels from the localization table in the
 * current language. Both choices add to The_Origin counter, log the ending to analytics, set
 * IsEnd, close the panel and open the rating popup if the player has not rated. Only OnClean
 * changes the world.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class EndingLayout : BasicUIController
{
    public Text Clean;
    public Text Cancel;
	public Text Text_TW;

	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    void OnEnable()
    {
        Clean.text = Singleton<TableManager>.Instance._LocalizationTextTable[2090].textDic[Singleton<Player>.Instance._CurrentLanguage];
        Cancel.text = Singleton<TableManager>.Instance._LocalizationTextTable[2091].textDic[Singleton<Player>.Instance._CurrentLanguage];
    }

    /// <summary>
    /// The clean ending expires all events, clears the listed tile effects and toxicity, and kills
    /// every ape; it then marks the game ended.
    /// </summary>
    public void OnClean()
    {
        Singleton<Player>.Instance._playerData.AchievementCounter[(int)AchievementCounter.The_Origin]++;

        Singleton<Player>.Instance.achievementChecker(AchievementCounter.The_Origin);
        Singleton<AnalyticsManager>.Instance.LogEvent(AnalyticsEventCategory.Ending, "Ending", "Clean",0);
		foreach (EventData eventData in Singleton<Player>.Instance._EventManager._EventDataList)
		{
			// Events are flagged as expired, not removed from the list.
			eventData._Expired = true;
		}
		List<TileGround> allTileGround = Singleton<Player>.Instance.GetAllTileGround();
		foreach (TileGround tile in allTileGround)
		{
			tile.RemoveEffect(TileGroundEffectType.Ape);
			tile.RemoveEffect(TileGroundEffectType.Hotel);
			tile.RemoveEffect(TileGroundEffectType.Reserve);
			tile._TileGroundData._Toxic = 0;
		}
		// Toxicity was zeroed directly, so the overlay is marked for redraw.
		Singleton<ToxicEffectControl>.Instance.SetToxicEffectDirty();
		List<MonsterData> apes = Singleton<Player>.Instance.GetMonsterDataByID((int)SolriRo.MonsterId.Ape);
		for (int i = 0; i < apes.Count; i++)
		{
			apes[i].Die();
		}
        Singleton<Player>.Instance._playerData.IsEnd = true;
        // The panel closes before the rating popup opens.
        CloseUI();
        if (!Singleton<Player>.Instance._playerData.HasRate)
        {
            Singleton<UIManager>.Instance.GetUIController<UIRatingPopUp>(UITAG.Rating).OpenUI();
        }
    }

    public void OnCancel()
    {
        // Same bookkeeping as OnClean, but the world is left unchanged.
        Singleton<Player>.Instance._playerData.AchievementCounter[(int)AchievementCounter.The_Origin]++;

        Singleton<Player>.Instance.achievementChecker(AchievementCounter.The_Origin);
        Singleton<AnalyticsManager>.Instance.LogEvent(AnalyticsEventCategory.Ending, "Ending", "Cancel",0);
        Singleton<Player>.Instance._playerData.IsEnd = true;
        CloseUI();
        if (!Singleton<Player>.Instance._playerData.HasRate)
        {
            Singleton<UIManager>.Instance.GetUIController<UIRatingPopUp>(UITAG.Rating).OpenUI();
        }
    }
}
