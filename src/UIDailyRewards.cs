/*
 * Daily login reward panel. On open it fills localized texts and a five-slot strip of reward icons
 * around the player's current reward day. On confirm it grants that day's item and closes. Days
 * are keys of the daily rewards table; a stored day missing from the table is reset to 1 and
 * written back to player data. The next day and the next big-reward day wrap to 1 past the table's
 * last key. The grant is guarded by a player flag, so repeated confirms add nothing while it stays
 * set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
public class UIDailyRewards : BasicUIController
{
    public Text Title;
    public Text ConfirmText;
    public Text FoundText1;
    public Text FoundText2;
    public Text FoundText3;

    public Text NextDayText;
    public Text BigDayText;

    public Image DotLine;

    public Image Line0to1;
    public Image Line1to2;
    public Image Line2to3;
    public Image LineRewards1;
    public Image LineRewards2;

    /// <summary>
    /// Slots in order: two days before, the day before, the current day, the next day, and the next
    /// big-reward day.
    /// </summary>
    public List<Image> RewardsIcons;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    //設定充獎勵物品之圖片
    private void SetRewardIcons()
    {
        int day0, day1;

        int primaryDay = Singleton<Player>.Instance._playerData.LoginRewardsDays;

        //根據天數得知對應的物品
        if (!Singleton<TableManager>.Instance._DailyRewardsTable.ContainsKey(primaryDay))
        {
            primaryDay = 1;
            Singleton<Player>.Instance._playerData.LoginRewardsDays = primaryDay;
        }
        // For day 2, day0 is 0 and day1 is 1, so only the first slot with its dot line, two lines
        // and label is hidden.
        day0 = primaryDay - 2;
        day1 = primaryDay - 1;

        //隱藏或者顯示Icon跟底下文字
        if (day0 >= 1)
        {
            SetRewardsIcon(RewardsIcons[0], day0);
            RewardsIcons[0].gameObject.SetActive(true);
            DotLine.gameObject.SetActive(true);
            Line0to1.gameObject.SetActive(true);
            Line1to2.gameObject.SetActive(true);
            LineRewards1.gameObject.SetActive(true);
            FoundText1.gameObject.SetActive(true);
        }
        else
        {
            RewardsIcons[0].gameObject.SetActive(false);
            DotLine.gameObject.SetActive(false);
            Line0to1.gameObject.SetActive(false);
            Line1to2.gameObject.SetActive(false);
            LineRewards1.gameObject.SetActive(false);
            FoundText1.gameObject.SetActive(false);
        }
        if (day1 >= 1)
        {
            SetRewardsIcon(RewardsIcons[1], day1);
            RewardsIcons[1].gameObject.SetActive(true);
            Line2to3.gameObject.SetActive(true);
            LineRewards2.gameObject.SetActive(true);
            FoundText2.gameObject.SetActive(true);
        }
        else
        {
            RewardsIcons[1].gameObject.SetActive(false);
            Line2to3.gameObject.SetActive(false);
            LineRewards2.gameObject.SetActive(false);
            FoundText2.gameObject.SetActive(false);
        }
        SetRewardsIcon(RewardsIcons[2], primaryDay);


        //找出下一天獎勵物品
        int nextDay = primaryDay + 1;
        if (Singleton<TableManager>.Instance._DailyRewardsTable.ContainsKey(nextDay))
        {
            SetRewardsIcon(RewardsIcons[3], nextDay);
        }
        else
        {
            nextDay = 1;
            SetRewardsIcon(RewardsIcons[3], nextDay);
        }

        //設定下一天Text
        string nextDayText = string.Format("Day {0}", nextDay);
        NextDayText.text = nextDayText;

        //找出下一個大獎日
        int bigDay = nextDay;
        // Checking starts after nextDay and wraps to 1 on the first missing key; with keys 1 to 7
        // and only day 7 marked, nextDay 3 yields 7, and nextDay 7 wraps through 1..6 and also
        // yields 7. The loop stops only on an entry with nonzero bigDay, so the table needs at
        // least one such entry.
        while (true)
        {
            bigDay++;
            if (!Singleton<TableManager>.Instance._DailyRewardsTable.ContainsKey(bigDay))
            {
                bigDay = 1;
            }

            if (Singleton<TableManager>.Instance._DailyRewardsTable[bigDay].bigDay != 0)
            {
                break;
            }
        }

        //設定大獎日Text
        string bigDayText = string.Format("Day {0}", bigDay);
        BigDayText.text = bigDayText;
        SetRewardsIcon(RewardsIcons[4], bigDay);
    }

    private void SetRewardsIcon(Image rewardsSprite, int days)
    {
        // A missing day only logs and leaves the image's previous sprite in place.
        if (!Singleton<TableManager>.Instance._DailyRewardsTable.ContainsKey(days))
        {
            Debug.Log("TableManager.Instance._DailyRewardsTable is NULL！");
            return;
        }


        int itemID = Singleton<TableManager>.Instance._DailyRewardsTable[days].itemID;
        string iconName = Singleton<TableManager>.Instance._ItemTable[itemID].ImageName;

        Sprite icon = Resources.Load<Sprite>("ItemIcon/" + iconName);
        if (icon != null)
        {
            rewardsSprite.sprite = icon;
        }
        else
        {
            // Falls back to a shared placeholder sprite when the item's icon is not found under
            // Resources/ItemIcon.
            rewardsSprite.sprite = Resources.Load<Sprite>("ItemIcon/NotFound");
        }
    }

    //設定文字
    private void SetTexts()
    {
        Title.text = Singleton<TableManager>.Instance._LocalizationTextTable[2187].textDic[Singleton<Player>.Instance._CurrentLanguage];
        ConfirmText.text = Singleton<TableManager>.Instance._LocalizationTextTable[2017].textDic[Singleton<Player>.Instance._CurrentLanguage];

        string found = "Found!";
        FoundText1.text = found;
        FoundText2.text = found;
        FoundText3.text = found;
    }

    //取得獎勵
    private void GetRewards()
    {
        // Prevents granting twice; the flag stays set after the first grant.
        if (Singleton<Player>.Instance._playerData.IsGetLoginRewards)
        {
            return;
        }

        // The day is not checked here; OpenUI runs SetRewardIcons first, which resets an unknown
        // day to 1.
        int days = Singleton<Player>.Instance._playerData.LoginRewardsDays;
        int itemID = Singleton<TableManager>.Instance._DailyRewardsTable[days].itemID;
        int quantity = Singleton<TableManager>.Instance._DailyRewardsTable[days].quantity;

        Singleton<ItemBagManager>.Instance.UpdateBag(itemID, quantity);
        Singleton<Player>.Instance._playerData.IsGetLoginRewards = true;
    }

    public override bool OpenUI()
    {
        // The base result is ignored and true is always returned; texts and icons are filled after
        // the base open.
        base.OpenUI();
        SetTexts();
        SetRewardIcons();
        return true;
    }

    public void OnClickConfirm()
    {
        GetRewards();
        // Monster touch is turned back on before the panel closes.
        Singleton<MonsterViewManager>.Instance.SetMonsterTouchColliderEnable(true);
        CloseUI();
    }

}
