/*
 * Checks missions and achievements: a mission that arrives on a tick countdown, completing it for
 * its reward or giving it up, a find-creature mission that only counts once the creature lives on
 * the island, achievement tiers that are announced in a queue and claimed only once, and the
 * timeline text for a ground change. Mission fields are set directly on Data.missionData so each
 * path can be reached without waiting for a random mission.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MissionTests : GameTest
{
    [Fact]
    public void AMissionComesIsCompletedForItsRewardOrGivenUp()
    {
        Playing();
        // A countdown of 1 makes the next tick bring a mission.
        Data.missionData.NextMissionTicks = 1;
        Wait(2);
        Assert.NotEqual(MissionType.None, Data.missionData.missionType);
        Assert.True(Find<UILeftFunctionButton>().MissionLayout.activeSelf);

        // The arriving mission is random, so it is replaced by a Bottle mission with a known
        // reward of 1 diamond.
        Data.missionData.missionType = MissionType.Bottle;
        Data.missionData.missionDiamondReward = 1;
        Find<UILeftFunctionButton>().OnClickMission();
        Assert.True(Find<UIMissionLayout>().RewardButton.gameObject.activeSelf);
        Assert.Equal("X 1", Find<UIMissionLayout>().RewardCount.text);
        Find<UIMissionLayout>().OnClickConfirm();
        Assert.Equal(1, Data.GameCoin);
        Assert.Equal(MissionType.None, Data.missionData.missionType);
        // Claiming the reward clears the mission and restarts the countdown at MissionInterval.
        Assert.Equal(MissionData.MissionInterval, Data.missionData.NextMissionTicks);

        Data.missionData.NextMissionTicks = 1;
        Wait(2);
        Find<UILeftFunctionButton>().OnClickMission();
        Find<UIMissionLayout>().OnGiveUpMission();
        Assert.Equal("Give up this mission?", Find<TextPopUp>().content.text);
        Find<TextPopUp>().yesActionFunc();
        Assert.Equal(MissionType.None, Data.missionData.missionType);
        // Giving up after confirming the popup clears the mission and pays nothing: the coin count
        // stays at the 1 from the earlier reward.
        Assert.Equal(1, Data.GameCoin);
    }

    [Fact]
    public void FindingACreatureIsCompleteOnlyOnceItLivesOnTheIsland()
    {
        Playing();
        MissionData mission = Data.missionData;
        mission.missionType = MissionType.FindAnimal;
        mission.missionID = 3;
        mission.missionEnergyReward = 1000;
        int energy = Data.Energy;
        Assert.False(mission.IsMissionComplete);
        // GetReward does nothing until the mission is complete, so the energy stays the same here.
        mission.GetReward();
        Assert.Equal(energy, Data.Energy);

        TileGround tile = CreatureOn(10, 2, 3);
        Assert.True(mission.IsMissionComplete);
        mission.GetReward();
        Assert.Equal(energy + 1000, Data.Energy);
    }

    [Fact]
    public void AnAchievementTierIsAnnouncedAndClaimedOnce()
    {
        Playing();
        Wait(3);
        for (int i = 0; i < 10; i++)
            TapTile(5, 5);
        Assert.Equal(10, Data.AchievementCounter[(int)AchievementCounter.Gardener]);
        // The banners queue: the login's and the geologist's come first, three seconds each.
        Wait(7);
        Assert.Equal("Gardener 1", Find<UIHintLabel>().content.text);
        // Ground changes from the taps also move the Geologist achievement, which is reported to
        // Play Games as one step.
        Assert.Equal(1, GooglePlayGames.PlayGamesPlatform.Instance.AchievementSteps[Singleton<GlobalDefine>.Instance.GetAchievementID(AchievementCounter.Geologist)]);

        Find<UIHomeScreen>().onClickAchievement();
        UIAchievement screen = Find<UIAchievement>();
        // Claiming tier 1 before the 11th tap lets the test see the tier 2 banner on its own.
        screen.OnClickClaim((int)AchievementCounter.Gardener);
        screen.OnClickClose();
        TapTile(5, 5);
        Wait(4);
        Assert.Equal("Gardener 2", Find<UIHintLabel>().content.text);
        Find<UIHomeScreen>().onClickAchievement();
        screen.OnClickClaim((int)AchievementCounter.Gardener);
        // The second claim of the same tier changes nothing, so the reward counter stops at 2 and
        // the coins at 10.
        screen.OnClickClaim((int)AchievementCounter.Gardener);
        Assert.Equal(2, Data.AchievementRewardCounter[(int)AchievementCounter.Gardener]);
        Assert.Equal(10, Data.GameCoin);
    }

    [Fact]
    public void TheTimelineListsTheDaysGroundChanges()
    {
        Playing();
        TileGround tile = Player.GetTileByCoordinate(5, 5);
        // Raining on the dry tile at (5, 5) starts the ground change that the timeline should then
        // list.
        Assert.Equal(ERROR_CODE.SUCCESS, tile.Rain());
        Wait(2);

        Find<UIManager>().onClickTimeLineUI();
        Assert.Contains("A grassland grew at 5005.", Find<TimeLineUIController>().Content.text);
        Find<UIManager>().onClickHideTimeLine();
        // Hiding the timeline removes its controller entirely, not just its visibility.
        Assert.Null(Find<TimeLineUIController>());
    }
}
