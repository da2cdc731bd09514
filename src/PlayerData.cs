using System;
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;

/// <summary>
/// Everything saved about the player. Serialized with protobuf-net: member numbers are the wire keys
/// and must not change. Members whose default is not zero are always written (IsRequired), because
/// protobuf-net leaves out a zero value and the constructor's default would come back instead.
/// </summary>
[ProtoContract]
public class PlayerData
{
    [ProtoMember(1)] public int Energy;
    [ProtoMember(2)] public int GameCoin;
    [ProtoMember(3)] public float GameUpdateTimer;
    [ProtoMember(4, IsRequired = true)] public DateTime GameTime = DateTime.Now;
    // One water consume interval (GlobalDefine.ConsumeTicks) before the first consume.
    [ProtoMember(5, IsRequired = true)] public int WaterTickCount = 7200;
    [ProtoMember(6, IsRequired = true)] public int WindmillLevel = 1;

    // Search for the next creature.
    [ProtoMember(10)] public int NextMonsterTick;
    [ProtoMember(11)] public MonsterData NextMonsterData;
    [ProtoMember(12)] public SearchMonsterState NextMonsterState;
    [ProtoMember(13)] public Dictionary<int, int> NextMonsterCandidate = new Dictionary<int, int>();
    [ProtoMember(14)] public bool AutoSearch;
    [ProtoMember(15)] public int UsedMonsterBoost;
    [ProtoMember(16)] public bool SunAvailable;

    // Achievements: counters and tiers claimed by AchievementCounter value, geologist flags by
    // AchievementFlag value, and the tiers already announced.
    [ProtoMember(20, OverwriteList = true)] public int[] AchievementCounter = new int[29];
    [ProtoMember(21, OverwriteList = true)] public int[] AchievementRewardCounter = new int[29];
    [ProtoMember(22, OverwriteList = true)] public bool[] AchievementFlag = new bool[10];
    [ProtoMember(23)] public List<string> hintRecord = new List<string>();

    // Items.
    [ProtoMember(30)] public Dictionary<int, int> ItemBag = new Dictionary<int, int>();
    [ProtoMember(31)] public Dictionary<int, int> DNAStorage = new Dictionary<int, int>();
    [ProtoMember(32)] public int PoisonInvetory;
    [ProtoMember(33)] public int MeteorInvetory;
    [ProtoMember(34)] public int CleanerInvetory;
    [ProtoMember(35)] public int DNAStoreInvetory;
    [ProtoMember(36)] public int UsedMeteor;
    [ProtoMember(37)] public Dictionary<CustomVector3, DecorationItem> Decorations = new Dictionary<CustomVector3, DecorationItem>();

    // Store.
    [ProtoMember(40)] public bool NewbiePackPurchased;
    [ProtoMember(41)] public int SpecialPackInterval;
    [ProtoMember(42)] public int SpecialPackCountdown;
    [ProtoMember(43)] public int SpecialPackIndex;

    // Login and daily rewards.
    [ProtoMember(50)] public DateTime lastLoginTime;
    [ProtoMember(51)] public int continousLoginDays;
    [ProtoMember(52)] public int LoginRewardsDays;
    [ProtoMember(53)] public int LastGetloginRewardDay;
    [ProtoMember(54)] public bool IsGetLoginRewards;

    // Settings.
    [ProtoMember(60)] public bool isMusicOn;
    [ProtoMember(61)] public bool isSEOn;
    [ProtoMember(62)] public bool isInformOn;
    [ProtoMember(63, IsRequired = true)] public SystemLanguage currentLanguage = SystemLanguage.English;
    [ProtoMember(64)] public bool HasRate;
    [ProtoMember(65)] public bool IsEnd;
    [ProtoMember(66)] public int LastVersionCode;
    [ProtoMember(67)] public string LastVersion;

    // Missions and seasonal events.
    [ProtoMember(70, IsRequired = true)] public MissionData missionData = new MissionData();
    [ProtoMember(71, IsRequired = true)] public SeasonEventData seasonEventData = new SeasonEventData();
    [ProtoMember(72)] public DateTime LastGetShootingStar;
}
