/// <summary>
/// Defines the game's enumerations for reward kinds, achievements, analytics categories, control
/// and game states, terrain, events, items, missions, tutorial steps and UI panels, each with
/// explicit integer values. No logic lives here. Wherever these values are stored or cast as
/// integers, renumbering an existing member changes what those integers mean.
/// </summary>
public enum ADRewardType
{
    Diamond = 0,
    Energy = 1,
    SuperEnergy = 2,
}

/// <summary>
/// None is 0 and the counters run 1 through 28 without gaps, so a new counter appended as 29 leaves
/// every existing value unchanged.
/// </summary>
public enum AchievementCounter
{
    None = 0,
    Geologist = 1,
    Biologist = 2,
    Historian = 3,
    Geneticist = 4,
    Power_With_Love = 5,
    TourGuide = 6,
    Chairman = 7,
    The_Executioner = 8,
    Loner = 9,
    Breeder = 10,
    Gardener = 11,
    Photographer = 12,
    Journalist = 13,
    Anchorperson = 14,
    Trader = 15,
    Public_Servant = 16,
    Mirage = 17,
    Mountain_Top = 18,
    Blizzard = 19,
    Deep_Forest = 20,
    RainForest = 21,
    Reflection = 22,
    Ocean_Current = 23,
    The_Origin = 24,
    Stylist = 25,
    Ragpicker = 26,
    Rainbow = 27,
    Unicorn = 28,
}

/// <summary>
/// There is no zero member, so default(AchievementFlag) is 0 and matches no named flag. The nine
/// values are plain sequence numbers rather than bit flags: Geologist_Bush is 3, which equals
/// Glassland | HighGlassland.
/// </summary>
public enum AchievementFlag
{
    Geologist_Glassland = 1,
    Geologist_HighGlassland = 2,
    Geologist_Bush = 3,
    Geologist_Forest = 4,
    Geologist_SmallForest = 5,
    Geologist_RainForest = 6,
    Geologist_Snow = 7,
    Geologist_River = 8,
    Geologist_Seaside = 9,
}

public enum AnalyticsEventCategory
{
    Newbie = 0,
    Map = 1,
    FieldGuide = 2,
    Photo = 3,
    Shop = 4,
    Event = 5,
    Setting = 6,
    Achievement = 7,
    Mission = 8,
    Ending = 9,
    Timeline = 10,
    Xmas = 11,
}

public enum AutoSaveState
{
    None = 0,
    GameController = 1,
    UISetting = 2,
}

public enum CloudEmotion
{
    Sleep = 0,
    Normal = 1,
    Talk = 2,
    Hello = 3,
    PointLeft = 4,
    YeahPose = 5,
    PointRight = 6,
}

/// <summary>
/// Most members carry the ECS_ prefix, but value 5 is EGS_Opening, named like the GameState member.
/// The two enums number it differently (5 here, 6 in GameState), so an integer cast between them
/// does not map Opening to Opening.
/// </summary>
public enum ControlState
{
    ECS_None = 0,
    ECS_ControlRain = 1,
    ECS_ControlMeteor = 2,
    ECS_ControlCleaner = 3,
    ECS_CoverNormalUI = 4,
    EGS_Opening = 5,
    ECS_Snapshot = 6,
    ECS_ControlStoreDNA = 7,
    ECS_Poison = 8,
    ECS_Snowman = 9,
    ECS_DecorationObject = 10,
    ECS_Snowman_Revive = 11,
    ECS_SearchMonster = 12,
    ECS_Fireworks = 13,
    ECS_CombineGound = 14,
    ECS_UseGhost = 15,
}

public enum EMonsterLocationType
{
    Ground = 0,
    Sky = 1,
    Ocean = 2,
    DeepSea = 3,
    Tree = 4,
    River = 5,
    Hilltop = 6,
    Lake = 7,
    Valley = 8,
    GroundFixedSize = 9,
    IceMountain = 10,
}

/// <summary>
/// SUCCESS is 0, so default(ERROR_CODE) reads as success and every failure reason is nonzero.
/// </summary>
public enum ERROR_CODE
{
    SUCCESS = 0,
    NOT_FOUND = 1,
    ENERGY_NOT_ENOUGH = 2,
    WRONG_STATE = 3,
    HOTEL_EFFECT = 4,
    UPPERBOUND = 5,
    LOWERBOUND = 6,
    RESERVE = 7,
    NOT_CENTER = 8,
    UNKNOW = 9,
}

public enum EmotionType
{
    ExclamationMark = 0,
    Skull = 1,
    Love = 2,
    Sad = 3,
    Happy = 4,
    Food = 5,
    Ground = 6,
    Nocomment = 7,
    Smile = 8,
    Science = 9,
}

/// <summary>
/// Values run 0 to 7 in declaration order, so any ordering comparison on them follows this
/// sequence.
/// </summary>
public enum GameState
{
    EGS_None = 0,
    EGS_Auth = 1,
    EGS_LoadCloud = 2,
    EGS_Load = 3,
    EGS_Init = 4,
    EGS_Gameplay = 5,
    EGS_Opening = 6,
    EGS_Newbie = 7,
}

/// <summary>
/// Besides None, Ocean, Lake, River, Snow and Rock, each terrain comes as a run of four consecutive
/// values suffixed _1 to _4. For a run starting at value b, variant n is b + n - 1; for example
/// EGT_Forest_3 is 32 + 3 - 1 = 34.
/// </summary>
public enum GroundType
{
    EGT_None = 0,
    EGT_Ocean = 1,
    EGT_Lake = 2,
    EGT_River = 3,
    EGT_Seaside_1 = 4,
    EGT_Seaside_2 = 5,
    EGT_Seaside_3 = 6,
    EGT_Seaside_4 = 7,
    EGT_Desert_1 = 8,
    EGT_Desert_2 = 9,
    EGT_Desert_3 = 10,
    EGT_Desert_4 = 11,
    EGT_Rainforest_1 = 12,
    EGT_Rainforest_2 = 13,
    EGT_Rainforest_3 = 14,
    EGT_Rainforest_4 = 15,
    EGT_Grassland_1 = 16,
    EGT_Grassland_2 = 17,
    EGT_Grassland_3 = 18,
    EGT_Grassland_4 = 19,
    EGT_HighGrassland_1 = 20,
    EGT_HighGrassland_2 = 21,
    EGT_HighGrassland_3 = 22,
    EGT_HighGrassland_4 = 23,
    EGT_Bush_1 = 24,
    EGT_Bush_2 = 25,
    EGT_Bush_3 = 26,
    EGT_Bush_4 = 27,
    EGT_SmallForest_1 = 28,
    EGT_SmallForest_2 = 29,
    EGT_SmallForest_3 = 30,
    EGT_SmallForest_4 = 31,
    EGT_Forest_1 = 32,
    EGT_Forest_2 = 33,
    EGT_Forest_3 = 34,
    EGT_Forest_4 = 35,
    EGT_Snow = 36,
    EGT_Rock = 37,
    EGT_IceMountain_1 = 38,
    EGT_IceMountain_2 = 39,
    EGT_IceMountain_3 = 40,
    EGT_IceMountain_4 = 41,
    EGT_SacredForest_1 = 42,
    EGT_SacredForest_2 = 43,
    EGT_SacredForest_3 = 44,
    EGT_SacredForest_4 = 45,
    EGT_SacredForest7_1 = 46,
    EGT_SacredForest7_2 = 47,
    EGT_SacredForest7_3 = 48,
    EGT_SacredForest7_4 = 49,
    EGT_Savanna_1 = 50,
    EGT_Savanna_2 = 51,
    EGT_Savanna_3 = 52,
    EGT_Savanna_4 = 53,
    EGT_Savanna7_1 = 54,
    EGT_Savanna7_2 = 55,
    EGT_Savanna7_3 = 56,
    EGT_Savanna7_4 = 57,
    EGT_Swamp_1 = 58,
    EGT_Swamp_2 = 59,
    EGT_Swamp_3 = 60,
    EGT_Swamp_4 = 61,
    EGT_Oasis_1 = 62,
    EGT_Oasis_2 = 63,
    EGT_Oasis_3 = 64,
    EGT_Oasis_4 = 65,
    EGT_SnowField_1 = 66,
    EGT_SnowField_2 = 67,
    EGT_SnowField_3 = 68,
    EGT_SnowField_4 = 69,
    EGT_Volcanic_1 = 70,
    EGT_Volcanic_2 = 71,
    EGT_Volcanic_3 = 72,
    EGT_Volcanic_4 = 73,
}

/// <summary>
/// Shares several names with ShipEventType but not all of their numbers. Hotel is 2 in both, but
/// Ape is 4 here and 3 there, so casting IslandEventType.Ape to ShipEventType yields MonsterHunter.
/// </summary>
public enum IslandEventType
{
    None = 0,
    TourGroup = 1,
    Hotel = 2,
    MeteorFire = 3,
    Ape = 4,
    MonsterHunter = 5,
    NatureReserve = 6,
    LakeExperiment = 7,
    Gardener = 8,
}

public enum ItemFunctionType
{
    None = 0,
    Poison = 1,
    Meteor = 2,
    DNARestore = 3,
    DNARecover = 4,
    Cleaner = 5,
    RedEnvelope = 6,
    FireWorks = 7,
    Diamond = 8,
    Energy = 9,
    Letter = 10,
    Conch = 11,
    XmasGift = 12,
    Decoration = 13,
    XmasDecoration = 14,
    XmasSouls = 15,
    CombinationBook = 16,
}

/// <summary>
/// MAX is 6, one past Robot at 5, so it equals the number of values including None and can bound a
/// loop over 0 to MAX - 1.
/// </summary>
public enum LittleSomethingType
{
    None = 0,
    RubberDuck = 1,
    Can = 2,
    Cup = 3,
    Television = 4,
    Robot = 5,
    MAX = 6,
}

/// <summary>
/// MAX is 9, one past Conch at 8, giving nine values including None in the same pattern as
/// LittleSomethingType.
/// </summary>
public enum MissionType
{
    None = 0,
    Bottle = 1,
    LittleSomething = 2,
    FindAnimal = 3,
    Letter = 4,
    FinalLetter = 5,
    RedEnvelope = 6,
    Recover = 7,
    Conch = 8,
    MAX = 9,
}

/// <summary>
/// Numbering starts at 1 with no zero member, so an unset MonsterState holds 0, which matches no
/// state.
/// </summary>
public enum MonsterState
{
    Undiscover = 1,
    Appear = 2,
    Disappear = 3,
    Discover = 4,
    Extinct = 5,
}

/// <summary>
/// The step number in each name equals its value, from Step0_None at 0 to Step6_End at 6.
/// </summary>
public enum NewbieStepType
{
    Step0_None = 0,
    Step1_WaitClickCloud = 1,
    Step2_GainEnergy = 2,
    Step3_Rain = 3,
    Step4_TimeSpeed = 4,
    Step5_CollectAnimal = 5,
    Step6_End = 6,
}

public enum RoleActionType
{
    Idle = 0,
    Move = 1,
}

public enum SearchMonsterState
{
    None = 0,
    Confirm = 1,
    Wait = 2,
    Answer = 3,
}

public enum ShipEventType
{
    None = 0,
    TourGroup = 1,
    Hotel = 2,
    Ape = 3,
    MonsterHunter = 4,
    Recycle = 5,
    Composition = 6,
    GoodShip = 7,
    Gardener = 8,
}

/// <summary>
/// Unlike IslandEventType, there is no None and MeteorFire is 0, so a default value reads as
/// MeteorFire.
/// </summary>
public enum TileGroundEffectType
{
    MeteorFire = 0,
    Hotel = 1,
    Ape = 2,
    Reserve = 3,
    Fire = 4,
}

public enum TimeLineEvent
{
    Default = 0,
    HotelEvent = 1,
    MeteorEvent = 2,
    ApeEvent = 3,
    TourGroupEvent = 4,
    ForestDecline = 5,
    GrasslandDecline = 6,
    BushDecline = 7,
    LakeDisappear = 8,
    LakeAppear = 9,
    GrasslandGrow = 10,
    BushGrow = 11,
    ForestGrow = 12,
    NewMonster = 13,
}

public enum TourGroupDestination
{
    None = 0,
    SmallIsland = 1,
    LeftBeach = 2,
    LeftPlain = 3,
    MiddleLack = 4,
    MiddlePlain = 5,
    RightBeach = 6,
    RightPlain = 7,
}

public enum UIDisplayType
{
    Normal = 0,
    PopUp = 1,
    Unique = 2,
}

/// <summary>
/// None is 0 and the panels run 1 to 30 without gaps.
/// </summary>
public enum UITAG
{
    None = 0,
    HomeScreen = 1,
    Illustration = 2,
    Store = 3,
    Camrea = 4,
    FunctionButton = 5,
    GroundInfo = 6,
    Achievement = 7,
    TextPopUp = 8,
    CloudTalk = 9,
    Album = 10,
    Timeline = 11,
    Setting = 12,
    LanguageSelect = 13,
    Mission = 14,
    LeftfunctionButton = 15,
    Ending = 16,
    MonsterClock = 17,
    Credits = 18,
    EventSelect = 19,
    Rating = 20,
    Xmas = 21,
    ItemBag = 22,
    ChineseNewYear = 23,
    ShipEventLayout = 24,
    CombineGroundSelect = 25,
    PrideLayout = 26,
    ItemGetPopup = 27,
    DailyRewards = 28,
    UIInformation = 29,
    UICombination = 30,
}
