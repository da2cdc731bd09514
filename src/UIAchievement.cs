/*
 * Lists every achievement in the achievement table with its claimed tier out of five, its counter
 * against the target of the next tier, and a mark when that tier can be claimed. Claiming raises
 * the tier by one, pays the diamonds, logs the claim and redraws the list. Tiers come from
 * AchievementRewardCounter and progress from AchievementCounter, both keyed by the table's ids.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The achievements: each one's tier and progress; a reached tier is claimed once for
/// DiamondPerAchievementReward diamonds.
/// </summary>
public class UIAchievement : BasicUIController
{
    public Text Content;

    public override bool OpenUI()
    {
        bool result = base.OpenUI();
        Singleton<AnalyticsManager>.Instance.gaV4.LogScreen("Achievement");
        UpdateUI();
        return result;
    }

    public void UpdateUI()
    {
        PlayerData data = Singleton<Player>.Instance._playerData;
        string text = string.Empty;
        foreach (KeyValuePair<int, AchievementTableData> pair in Singleton<TableManager>.Instance._AchievementTable)
        {
            int tier = data.AchievementRewardCounter[pair.Key];
            // Once all five tiers are claimed, tier is 5 and the last target, index 4, is shown
            // instead of reading past the end.
            int target = pair.Value.Target[Mathf.Min(tier, 4)];
            string title = Singleton<TableManager>.Instance._LocalizationTextTable[pair.Value.Title].textDic[Singleton<Player>.Instance._CurrentLanguage];
            text += pair.Key + " " + title + tier + "/5 " + data.AchievementCounter[pair.Key] + "/" + target + (IsClaimable(pair.Key) ? " !" : "") + "\n";
        }
        Content.text = text;
    }

    bool IsClaimable(int id)
    {
        PlayerData data = Singleton<Player>.Instance._playerData;
        int tier = data.AchievementRewardCounter[id];
        // The tier < 5 test runs first, so Target[tier] is read only for tiers 0 to 4; for
        // example, tier 2 with a counter of 30 and a Target[2] of 25 is claimable.
        return tier < 5 && data.AchievementCounter[id] >= Singleton<TableManager>.Instance.GetAchievementTableByID(id).Target[tier];
    }

    public void OnClickClaim(int id)
    {
        if (!IsClaimable(id))
            return;
        // The tier is raised before paying, so the logged value is the new tier and a second click
        // is checked against the next target.
        Singleton<Player>.Instance._playerData.AchievementRewardCounter[id]++;
        Singleton<Player>.Instance.gainGameCoin(Singleton<GlobalDefine>.Instance.DiamondPerAchievementReward);
        Singleton<UIManager>.Instance.PlayCoinEffect(new Vector3(Screen.width / 2, Screen.height / 2, 0), Singleton<GlobalDefine>.Instance.DiamondPerAchievementReward);
        Singleton<AnalyticsManager>.Instance.LogEvent(AnalyticsEventCategory.Achievement, "Claim", id.ToString(), Singleton<Player>.Instance._playerData.AchievementRewardCounter[id]);
        UpdateUI();
    }

    public void OnClickClose()
    {
        CloseUI();
    }
}
