using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;

/// <summary>
/// The player's mission (saved with the player). A new mission comes MissionInterval ticks after the
/// last one ended. Finds (bottle, letter, red envelope, conch, little something) are complete when
/// they come; FindAnimal is complete once its creature (missionID) lives on the island, Recover once
/// its lost creature is back. Letters come after a hotel, little somethings after the ape, the final
/// letter once the island has ended.
/// </summary>
[ProtoContract]
public class MissionData
{
    public const int MissionInterval = 2400;

    [ProtoMember(1)] public MissionType missionType;
    [ProtoMember(2)] public int missionID;
    [ProtoMember(3)] public int missionDiamondReward;
    [ProtoMember(4)] public int missionEnergyReward;
    [ProtoMember(5, IsRequired = true)] public int NextMissionTicks = MissionInterval;
    [ProtoMember(6)] public bool ApeCondition;
    [ProtoMember(7)] public bool HotelCondition;

    public bool IsMissionComplete
    {
        get
        {
            switch (missionType)
            {
                case MissionType.None:
                    return false;
                case MissionType.FindAnimal:
                case MissionType.Recover:
                    return Singleton<Player>.Instance.GetMonsterCount(missionID) > 0;
                default:
                    return true;
            }
        }
    }

    public void UpdateMission(int ticks)
    {
        if (missionType != MissionType.None)
            return;
        NextMissionTicks -= ticks;
        if (NextMissionTicks <= 0)
        {
            NewMission();
        }
    }

    void NewMission()
    {
        Player player = Singleton<Player>.Instance;
        List<MissionType> types = new List<MissionType>() { MissionType.Bottle, MissionType.FindAnimal };
        if (HotelCondition)
            types.Add(player._playerData.IsEnd ? MissionType.FinalLetter : MissionType.Letter);
        if (ApeCondition)
            types.Add(MissionType.LittleSomething);
        List<int> lost = new List<int>();
        foreach (KeyValuePair<int, MonsterIllustrationData> pair in player.monsterIllustration)
        {
            if (pair.Value.currentState == MonsterState.Extinct || pair.Value.currentState == MonsterState.Disappear)
                lost.Add(pair.Key);
        }
        if (lost.Count > 0)
            types.Add(MissionType.Recover);
        if (Singleton<GlobalDefine>.Instance.IsDuringXmasCampaigh())
            types.Add(MissionType.RedEnvelope);
        types.Add(MissionType.Conch);

        missionType = types[Random.Range(0, types.Count)];
        missionID = Random.Range(1, 5);
        if (missionType == MissionType.Recover)
        {
            missionID = lost[Random.Range(0, lost.Count)];
        }
        else if (missionType == MissionType.FindAnimal)
        {
            List<int> ids = new List<int>(Singleton<TableManager>.Instance._MonsterTable.Keys);
            missionID = ids[Random.Range(0, ids.Count)];
        }
        // A mission pays diamonds or, half the time, energy by the windmill's level; finds of items
        // pay the item itself.
        missionDiamondReward = 0;
        missionEnergyReward = 0;
        if (missionType != MissionType.RedEnvelope && missionType != MissionType.Conch)
        {
            if (Random.value < 0.5f)
                missionDiamondReward = Singleton<GlobalDefine>.Instance.DiamondPerMission;
            else
                missionEnergyReward = Singleton<GlobalDefine>.Instance.EnergyPerMission[player._playerData.WindmillLevel - 1];
        }
        SendGAData("start");
        Singleton<MissionViewManager>.Instance.SetViewDirty();
    }

    public void GetReward()
    {
        if (!IsMissionComplete)
            return;
        Player player = Singleton<Player>.Instance;
        if (missionDiamondReward > 0)
            player.gainGameCoin(missionDiamondReward);
        if (missionEnergyReward > 0)
            player.gainEnergy(missionEnergyReward);
        if (missionType == MissionType.RedEnvelope)
            Singleton<ItemBagManager>.Instance.UpdateBag((int)SolriRo.ItemId.RedEnvelope, 1);
        if (missionType == MissionType.Conch)
            Singleton<ItemBagManager>.Instance.UpdateBag(8, 1);
        SendGAData("complete");
        CleanMission();
        Singleton<MissionViewManager>.Instance.SetViewDirty();
        player.SaveRecord();
    }

    public void CleanMission()
    {
        missionType = MissionType.None;
        missionID = 0;
        missionDiamondReward = 0;
        missionEnergyReward = 0;
        NextMissionTicks = MissionInterval;
    }

    public void SendGAData(string action)
    {
        Singleton<AnalyticsManager>.Instance.LogEvent(AnalyticsEventCategory.Mission, action, missionType.ToString(), missionID);
    }
}
