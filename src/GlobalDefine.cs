using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GlobalDefine : Singleton<GlobalDefine> {

  // General Time step for progress, it is the same thing as Debug Text Show "Time"
  public float SecondPerTick = 1.5f;

  // Water Max limit;
  public int MaxWater = 99999999;

  // Energy Max limit;
  public int MaxEnergy = 99999999;
  /// <summary>
  /// 1 strictly between PrideEventStart and PrideEventLimit, otherwise 0.1; both bounds are
  /// excluded.
  /// </summary>
  public float RainbowProbability {
    get {
      if (DateTime.Today.CompareTo(PrideEventLimit) < 0) {
        if (DateTime.Today.CompareTo(PrideEventStart) > 0) {
          return 1f;
        }
      }
      return 0.1f;
    }
  }
  // time span required for animal growth.
  public int ConsumeTicks = 7200;

  // time span of poison dissapearance.
  public int ToxicConsumeTick = 115200;

  // time span of death animal disappearance.
  public int MonsterDyingTicks = 115200;


  // base per tick energy gain for windmills
  public List<int> EnergyGainPerClickWindmill = new List<int>() { 10, 22, 37, 53, 72, 93, 117, 142, 170, 200 };

  // energy gain per tick of a building
  public List<int> EnergyGainPerTick = new List<int>() { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };

  // initial energy value
  public int EnergyInitNewPlayer = 50000;




  // water consume per water point when it rains. add monster, add rain cost
  public int EnergyConsumeRainingPerWater = 40;

  // water consume per water point when it is sunny. add monster, add rain cost
  public int EnergyConsumeSunPerWater = 40;

  /// <summary>
  /// Left at 0 unless set elsewhere, e.g. in the inspector.
  /// </summary>
  public int WaterConsumeSubtractionRiverEffect;
  public int WaterConsumeAddendDesertEffect;

  // gross water multiply ratio when with river 
  public float WaterConsumeMultiplierRiverEffect = 0.5f;

  // gross water multiply ratio when with desert 
  public float WaterConsumeMultiplierDesertEffect = 1.5f;



  // ticks per diamond when using video boost
  public int VideoAccelerateTick = 2400;

  // diamonds per video ad show
  public int DiamondPerADReward = 1;

  // energy given per video ad show
  public List<int> EnergyPerADReward = new List<int>() { 3360, 6864, 10656, 13992, 17280, 20088, 22464, 23856, 24480, 24000 };

  // energy given per super ship
  public List<int> EnergyPerSuperGoodShip = new List<int>() { 13440, 27456, 42624, 55968, 69120, 80352, 89856, 95424, 97920, 96000 };

  // diamonds given per lake experiment
  public int DiamondPerLakeExperiment = 10;

  // diamonds given per tourg group ship
  public int DiamondPerTourGroupShip = 10;

  // diamonds given per full day animal stay in hotel
  public int DiamondPerDayByHotel = 3;

  // diamonds given per 10 hunters
  public int DiamondPerHunter = 10;

  public int DiamondPerAchievementReward = 5;



  // time required for earning one diamond
  public float SecondsPerDiamond = 600;

  // energy required for each diamond spent
  public int BoostEnergyCostPerDiamond = 10000;


  /// <summary>
  /// Indexed by position, so lists shorter than the largest index used would throw.
  /// </summary>
  public List<float> BornRateOnGroupEffect = new List<float>() { 5f, 4f, 3f, 2f, 2f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f };
  public List<float> BornRateOnRankEffect = new List<float>() { 3f, 3f, 2f, 2f, 1f };

  // shuffle list
  public static List<T> ShuffleList<T>(List<T> list) {
    // Fisher–Yates shuffle in place; the same list instance is returned.
    for (int i = 0; i < list.Count; ++i) {
      var tmp = list[i];
      // Upper bound is exclusive for the int overload, so j runs from i to Count minus 1.
      var j = UnityEngine.Random.Range(i, list.Count);
      list[i] = list[j];
      list[j] = tmp;
    }

    return list;
  }

  public string GetAchievementID(AchievementCounter ac) {
    string id = string.Empty;
    // Any counter without a case returns an empty string.
    switch (ac) {
      case AchievementCounter.Geologist:
        id = "YOUR_ACHIEVEMENT_ID";
        break;
    }

    return id;
  }

  // harcoded functions
  public UnityEngine.Vector2 PointToCoordinate(float x, float y) {
    // Columns are 1.49 units wide; odd columns are shifted by half a row height, 0.86 of 1.72.
    int i = (int)(x / 1.49f);
    // Only positive odd columns match, since a negative odd i gives -1 here.
    if (i % 2 == 1)
      y -= 0.86f;
    int j = (int)(y / 1.72f);

    return new UnityEngine.Vector2(i, j);
  }
  public int DistanceOfTile(int x1, int y1, int x2, int y2) {
    // Mirrors x1 across x2 when the two deltas have opposite signs, so both deltas then share a
    // sign.
    if ((x1 - x2) * (y1 - y2) < 0)
      x1 += 2 * (x2 - x1);
    int q = Mathf.Abs(x1 - x2);
    int r = Mathf.Abs(y1 - y2);
    int x = Mathf.Min(x1, x2);

    // Odd column offset saves one row step when the column span is odd and starts on an odd
    // column.
    if (q % 2 == 1 && x % 2 == 1)
      r--;

    int d = 0;

    // Each column step also covers half a row; e.g. q=4, r=3 gives 4+3-2=5, while q=4, r=1 gives
    // 4.
    if (r - (q / 2) > 0)
      d = q + r - (q / 2);
    else
      d = q;

    return d;
  }

  public List<GameObject> _MonsterPrefabs;
  public List<GameObject> _MonsterSkinPrefabs;
  public List<TileGround> _River1;
  public List<TileGround> _River2;
  public List<GameObject> _EmotionPrefabs;

  public GameObject shootingStarPrefab;
  public GameObject EventRainbowPrefab;
  public GameObject EventRainbowFlagPrefab;

  public int DiamondOfSmallEnergy = 10;
  public int DiamondOfMediumEnergy = 55;
  public int DiamondOfLargeEnergy = 80;
  public List<int> DiamondOfWindmillLevel = new List<int>() { 20, 30, 50, 80, 100, 130, 150, 180, 200, 250 };
  public int DiamondOfMeteor = 88;
  public int DiamondOfCleaner = 20;
  public int DiamondOfLandContract = 20;
  public int DiamondOfStoreDNA = 15;
  public int DiamondOfPoison = 2;
  public int DiamondOfRedEnvelope = 3;
  public int DiamondOfConch = 20;
  public int DiamondOfGiftBox = 10;

  /// <summary>
  /// Tips use text ids 7001 to 7004; reactions use 2062 and 2063.
  /// </summary>
  public int cloudTipsCount = 4;
  public int cloudTipsStart = 7001;

  public int cloudReactionCount = 2;
  public int cloudReactionStart = 2062;
  public float cloudAutoTalkInterval = 5f;

  public string CloudSaveFileName = "Save";

  public int DiamondPerMission = 1;
  public List<int> EnergyPerMission = new List<int>() { 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000 };

  public int animalEmotionTagAmount = 6;

  public string AndroidResignString = "AndroidReSignIn";
  /// <summary>
  /// Campaign checks compare against these dates strictly, so the start and end days themselves are
  /// outside the campaign.
  /// </summary>
  public DateTime PrideEventLimit = new DateTime(2018, 12, 1);
  public DateTime PrideEventStart = new DateTime(2018, 10, 20);
  public TimeSpan XmasFreeGiftInterval = new TimeSpan(12, 0, 0);
  public DateTime XmasEventStart = new DateTime(2018, 12, 14);
  public DateTime XmasEventEnd = new DateTime(2019, 1, 16);
  public int hatRequire = 1;
  public int carrotRequire = 1;
  public int scarfRequire = 1;
  public int buttonsRequire = 4;
  public int stickRequire = 2;
  public int reviveCap = 50;
  public int hatCost = 5;
  public int carrotCost = 5;
  public int scarfCost = 5;
  public int buttonsCost = 5;
  public int stickCost = 5;
  public int soulCost = 5;
  public int XmasForestTreeCost = 3;
  public int XmasRainForestTreeCost = 3;
  public int XmasFlowerCost = 3;

  public int SantaInterval = 10800;

  public int XmasGiftProbabilityTableID = 3;

  public string DecorationPrefabPath = "DecorationPrefab/";
  public string EventManagerPrefabPath = "EventManager/";

  public bool IsDuringPrideCampaign() {
    return DateTime.Today.CompareTo(PrideEventLimit) < 0 && DateTime.Today.CompareTo(PrideEventStart) > 0;
  }
  public bool IsDuringXmasCampaigh() {
    return DateTime.Today.CompareTo(XmasEventEnd) < 0 && DateTime.Today.CompareTo(XmasEventStart) > 0;
  }


}
