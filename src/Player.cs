/*
 * Keeps the player's save state, field-guide table and event manager, and runs the island
 * simulation in fixed ticks. Update turns elapsed frame time into whole ticks through
 * GameUpdateTimer and SecondPerTick, then passes them to GameUpdate. GameUpdate advances water,
 * tile effects, ground, monsters, field guide, achievements, events, missions, pack countdowns and
 * energy, in that order. A monster search moves through the NextMonsterState values under the
 * NextMonsterTick countdown, and boosts can shorten that countdown. LoadRecord restores a save,
 * adds offline time capped at one day and runs one-time version migrations. SaveRecord writes
 * tiles and timeline, and saveToCloud commits text to a Play Games saved game.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
public class Player : Singleton<Player> {
    //Leaderboard id , "Island-Score"
    private const string leaderBoardId = "YOUR_LEADERBOARD_ID";
    public PlayerData _playerData = new PlayerData ();
    /// <summary>
    /// Field-guide state for each monster, keyed like TableManager._MonsterTable; filled in Start
    /// when empty, replaced and topped up in LoadRecord, and advanced by recordMonster.
    /// </summary>
    public Dictionary<int, MonsterIllustrationData> monsterIllustration = new Dictionary<int, MonsterIllustrationData> ();
    public EventManager _EventManager = new EventManager ();
    public GameObject _WorldMap = null;
    /// <summary>
    /// While true, Update still adds frame time to GameUpdateTimer but consumes no ticks, so the
    /// time piles up and is processed in one batch after resuming.
    /// </summary>
    private bool            _PauseUpdate = false;
    /// <summary>
    /// Seconds of gameplay frames since the last auto save; only counts in the EGS_Gameplay state.
    /// </summary>
    private float _SaveTimer = 0;
    /// <summary>
    /// Set by gainGameCoin so the save happens at the end of the next Update instead of inside the
    /// caller.
    /// </summary>
    private bool isSave = false;
    /// <summary>
    /// Built once by GetAllTileGround and never rebuilt, so tiles added to the world map later are
    /// not included.
    /// </summary>
    private List<TileGround> _tileGrounds = null;
    //資料統計
    private float _LounchTimer = 0;
    /// <summary>
    /// Holds the text between saveToCloud and the asynchronous OnSavedGameOpened callback that
    /// writes it.
    /// </summary>
    private string saveDataText;
    public SystemLanguage _CurrentLanguage {
        get { return _playerData.currentLanguage; }
    }
    void Start()
    {
        // Starting energy for a fresh game; LoadRecord replaces the whole _playerData, so a loaded
        // save overrides this value.
        _playerData.Energy = Singleton<GlobalDefine>.Instance.EnergyInitNewPlayer;
        // Only fills when empty, giving every monster in the table an Undiscover entry with a
        // count of 0.
        if (monsterIllustration.Count <= 0) {
            foreach(var pair in Singleton<TableManager>.Instance._MonsterTable) {
                MonsterTableData _data = pair.Value;
                MonsterIllustrationData _mData = new MonsterIllustrationData(_data ,MonsterState.Undiscover , 0);
                monsterIllustration.Add(pair.Key, _mData);
            }
        }
    }
    void Update()
    {
        // Session length, reset by LoadRecord and reported as a timing event by SaveRecord.
        _LounchTimer += Time.deltaTime;
        if (Singleton<GameController>.Instance.CurrentGameState == GameState.EGS_Gameplay)
        {
            // GameTime is stamped every frame so OnApplicationPause and LoadRecord can measure how
            // long the game was away.
            _playerData.GameUpdateTimer+=Time.deltaTime;
            _playerData.GameTime = DateTime.Now;

            if(!_PauseUpdate)
            {
                //Time loop
                float fTimePerTick =_playerData.GameUpdateTimer/Singleton<GlobalDefine>.Instance.SecondPerTick;
                // Truncation keeps only whole ticks; the remainder stays in the timer. Example:
                // SecondPerTick 2 and timer 5.3 give 2.65, so 2 ticks run and 5.3 - 4 = 1.3
                // seconds carry over.
                int iTimePerTick = (int)fTimePerTick;
                if(iTimePerTick > 0)
                {
                    GameUpdate(iTimePerTick);
                }
                // Runs even when no tick was taken, in which case it subtracts 0 and the partial
                // time keeps growing.
                _playerData.GameUpdateTimer -= iTimePerTick*Singleton<GlobalDefine>.Instance.SecondPerTick;
            }

            //Auto Save
            _SaveTimer += Time.deltaTime;
            // Saves after more than 60 seconds of gameplay; resetting to 0 drops any overshoot.
            if(_SaveTimer > 60)
            {
                SaveRecord();
                _SaveTimer = 0;
            }
        }
        //Offline Update
        else if (Singleton<GameController>.Instance.CurrentGameState == GameState.EGS_Load)
        {
            // During loading the same tick loop runs without auto save, so the offline time
            // LoadRecord added is worked off before play starts.
            _playerData.GameUpdateTimer+=Time.deltaTime;
            _playerData.GameTime = DateTime.Now;
            if(!_PauseUpdate)
            {
                //Time loop
                float fTimePerTick =_playerData.GameUpdateTimer/Singleton<GlobalDefine>.Instance.SecondPerTick;
                int iTimePerTick = (int)fTimePerTick;
                
                if(iTimePerTick > 0)
                {
                    GameUpdate(iTimePerTick);
                }
                _playerData.GameUpdateTimer -= iTimePerTick*Singleton<GlobalDefine>.Instance.SecondPerTick;
            }
        }

        // Deferred save requested by gainGameCoin; it runs in any game state, after the tick
        // processing above.
        if (isSave) {
            SaveRecord();
            isSave = false;
        }
    }

    /// <summary>
    /// Reports whether the pending time in GameUpdateTimer exceeds one tick length.
    /// </summary>
    public bool isTicksConsuming()
    {
        return _playerData.GameUpdateTimer >+ Singleton<GlobalDefine>.Instance.SecondPerTick;
    }

    //Get Functions
    public List<TileGround> GetAllTileGround()
    {
        // First call collects the TileGround components under _WorldMap, which must already be
        // assigned; by Unity's default, inactive children are left out.
        if (_tileGrounds == null) {
            _tileGrounds = new List<TileGround>();
            foreach(var i in _WorldMap.GetComponentsInChildren<TileGround>())
            {
                _tileGrounds.Add(i);
            }
        }

        return _tileGrounds;
    }

    //Game time update
    private void GameUpdate(int ticks)
    {
        // Water is consumed once per ConsumeTicks ticks. Example: WaterTickCount 3, ConsumeTicks
        // 5, ticks 12 gives -9; the loop consumes and adds 5 (-4), consumes and adds 5 (1), then
        // stops, so every tile consumed water twice.
        _playerData.WaterTickCount -= ticks;

        while(_playerData.WaterTickCount <= 0)
        {
            foreach(TileGround _tileGround in GetAllTileGround())
            {
                if(_tileGround!=null)
                {
                    _tileGround.waterConsume();
                }
            }
            _playerData.WaterTickCount += Singleton<GlobalDefine>.Instance.ConsumeTicks;

            if (_playerData.WaterTickCount > Singleton<GlobalDefine>.Instance.ConsumeTicks)
            {
                Singleton<GlobalDefine>.Instance.ConsumeTicks = Singleton<GlobalDefine>.Instance.ConsumeTicks;
                break;
            }
        }
        // Tile effects receive the whole tick count in one call rather than one call per tick.
        foreach(TileGround _tileGround in GetAllTileGround())
        {
            if(_tileGround!=null)
            {
                _tileGround.TilegroundEffectConsume(ticks);
            }
        }


        // Ground and food change before monsters update, and the field guide and achievements are
        // checked after monsters have changed.
        GroundUpdate();
        MonsterUpdate(ticks);
        recordMonster();
        updateAchievement();
        _EventManager.UpdateEvent(ticks);
        _playerData.missionData.UpdateMission(ticks);
        
        // These countdowns stop once they reach 0 or below, but a large tick batch can leave them
        // negative.
        if (_playerData.SpecialPackCountdown > 0)
			_playerData.SpecialPackCountdown -= ticks;
		if (_playerData.SpecialPackInterval > 0)
			_playerData.SpecialPackInterval -= ticks;
        // Energy per tick is indexed by WindmillLevel - 1, so level 1 uses index 0 and the level
        // must be at least 1. Example: rate 3 at that index and 4 ticks add 12 energy.
        _playerData.Energy += Singleton<GlobalDefine>.Instance.EnergyGainPerTick[Singleton<Player>.Instance._playerData.WindmillLevel-1]*ticks;
        Singleton<UIManager>.Instance.refreshEnergy();
    }

    /// <summary>
    /// Two separate passes so every tile has changed its ground before any tile updates its food.
    /// </summary>
    private void GroundUpdate()
    {
        GlobalDefine data = Singleton<GlobalDefine>.Instance;

        foreach(TileGround _tileGround in GetAllTileGround())
        {
            if(_tileGround!=null)
            {
                _tileGround.changeGround();
            }
        }

        foreach(TileGround _tileGround in GetAllTileGround())
        {
            if(_tileGround!=null)
            {
                _tileGround.FoodUpdate();
            }
        }
    }

    //Monster born update, per 5 mins
    private void MonsterUpdate(int ticks)
    {
        // Tiles are visited in shuffled order each time, so no tile always gets the first chance.
        foreach(TileGround _tileGround in GlobalDefine.ShuffleList<TileGround>(GetAllTileGround()))
        {
            if(_tileGround!=null)
            {
                _tileGround.MonsterUpdate(ticks);
            }
        }
        //Next Monster born update
        if (_playerData.NextMonsterTick > 0)
            _playerData.NextMonsterTick -= ticks;
        // When the countdown has run out: a waiting candidate becomes ready to answer; otherwise,
        // with AutoSearch on, shuffled tiles are asked to produce a monster until one does.
        if(_playerData.NextMonsterTick <= 0)
        {
            if(_playerData.NextMonsterData!=null && _playerData.NextMonsterState == SearchMonsterState.Wait )
            {
                _playerData.NextMonsterState = SearchMonsterState.Answer;
                achievementChecker(AchievementCounter.Stylist);
            }
            else
            {
                if (Singleton<Player>.Instance._playerData.AutoSearch)
                {
                    MonsterData _tempMonsterData = null;
                    foreach(TileGround island in GlobalDefine.ShuffleList<TileGround>(GetAllTileGround()))
                    {
                        if(island!=null)
                        {
                            _tempMonsterData = island.MonsterBorn(true);
                            if(_tempMonsterData != null)
                                break;
                        }
                    }

                    if(_tempMonsterData == null)
                    {
                        // No tile produced a monster, so the search is retried in 300 ticks.
                        _playerData.NextMonsterTick = 300;
                    }
                    else
                    if(_tempMonsterData != null && _playerData.NextMonsterState == SearchMonsterState.None)
                    {
                        // If a monster was produced but the state is not None, nothing changes
                        // here and the countdown stays at 0 or below, so the next update tries
                        // again.
                        List<MonsterData> allMonsterData = Singleton<Player>.Instance.GetAllMonsterData();
                        _playerData.NextMonsterData = _tempMonsterData;
                        _playerData.NextMonsterCandidate = Singleton<Player>.Instance.GetNextMonsterCandidateList(_tempMonsterData._MonsterID, _tempMonsterData._Parent, true);
                        // Wait grows with the monster count in steps. Example: 25 monsters give
                        // 25/20*600 = 600, 25/5*300 = 1500 and 27*40 = 1080, 3180 ticks in all. It
                        // is added, so an overshoot below 0 shortens the wait.
                        int restSpendTime = allMonsterData.Count / 20 * 600 + allMonsterData.Count / 5 * 300 + (allMonsterData.Count + 2) * 40;
                        _playerData.NextMonsterTick += restSpendTime;
                        _playerData.NextMonsterState = SearchMonsterState.Wait;
                    }
                }
                else
                    _playerData.NextMonsterTick = 300;
            }
        }
    }
    /// <summary>
    /// Needs NextMonsterData to be set and its _AreaTag to map to a tile. If the tile already holds
    /// that monster ID, the existing record is shown instead of adding a duplicate; otherwise the
    /// pending record is bound to the tile and added. The search then resets to None with a
    /// 300-tick wait.
    /// </summary>
    public void OnAnswerBornAnimal()
    {
        TileGround island = GetTileByTag(_playerData.NextMonsterData._AreaTag);
        if (island.HasMonster(_playerData.NextMonsterData._MonsterID))
        {
            _playerData.NextMonsterData = island.GetMonsterData(_playerData.NextMonsterData._MonsterID);
        }
        else
        {
            _playerData.NextMonsterData.SetDataFromRecord(island);
            island._TileGroundData._monsters.Add(_playerData.NextMonsterData);
        }
        Singleton<MonsterViewManager>.Instance.CreateSearchResultViewByData(_playerData.NextMonsterData);

        // _ViewIndex 0 is the default look; skin n is checked at SkinCondition[n - 1], and a 1
        // there counts toward the Stylist achievement.
        if (_playerData.NextMonsterData._ViewIndex > 0 && _playerData.NextMonsterData._MonsterTableData.SkinCondition[_playerData.NextMonsterData._ViewIndex - 1] == 1)
        {
            _playerData.AchievementCounter[(int)AchievementCounter.Stylist]++;
        }

        _playerData.NextMonsterState = SearchMonsterState.None;
        _playerData.NextMonsterData = null;
        _playerData.NextMonsterTick = 300;
    }
    //具備指定生態系條件的怪獸
    public Dictionary<int, int> GetNextMonsterCandidateList(int nextMonsterID, TileGround targetTile, bool isAutoSearch)
    {
        // Takes the tile's born list, keeps at most its first 8 entries, and makes sure
        // nextMonsterID is present by overwriting slot 0 when it is missing. Each ID is then
        // mapped to its born rate on the tile. Returns null for a null or empty list. Example: 10
        // candidates without the target keep the first 8 and put the target first.
        List<int> candidate;

        candidate = targetTile.GetMonsterBornList(isAutoSearch);

        if (candidate == null)
            return null;

        if (candidate.Count <= 0)
            return null;

        if (candidate.Count > 8)
            candidate.RemoveRange(8, candidate.Count - 8);

        bool inSecondPriority = false;

        for (int i = 0; i < candidate.Count; i++)
        {
            if (candidate[i] == nextMonsterID)
            {
                inSecondPriority = true;
                break;
            }
        }

        if (!inSecondPriority)
            candidate[0] = nextMonsterID;

        //取得所有單位機率
        Dictionary<int, int> probabilityOfAnimals = new Dictionary<int, int>();
        for (int i = 0; i < candidate.Count; i++)
            probabilityOfAnimals.Add(candidate[i], targetTile.GetMonsterBornRate(Singleton<TableManager>.Instance._MonsterTable[candidate[i]]));

        return probabilityOfAnimals;
    }
    /// <summary>
    /// Sets the pending monster and its candidate rates and moves to Confirm.
    /// </summary>
    public void SetNextMonster(MonsterData data)
    {
        _playerData.NextMonsterData = data;
        _playerData.NextMonsterCandidate = GetNextMonsterCandidateList(data._MonsterID, data._Parent, true);
        _playerData.NextMonsterState = SearchMonsterState.Confirm;
    }
    /// <summary>
    /// Same wait formula as MonsterUpdate, but it sets rather than adds the countdown, so any
    /// overshoot is discarded.
    /// </summary>
    public void SetNextMonsterTime()
    {
        List<MonsterData> allMonsterData = Singleton<Player>.Instance.GetAllMonsterData();
        int restSpendTime = allMonsterData.Count / 20 * 600 + allMonsterData.Count / 5 * 300 + (allMonsterData.Count + 2) * 40;

        _playerData.NextMonsterTick = restSpendTime;        
        _playerData.NextMonsterState = SearchMonsterState.Wait;
    }
    /// <summary>
    /// A countdown of 0 makes the next tick run a new search at once when AutoSearch is on.
    /// </summary>
    public void DiscardMonster()
    {
        _playerData.NextMonsterData = null;
        _playerData.NextMonsterTick = 0;
        _playerData.NextMonsterState = SearchMonsterState.None;
    }
    /// <summary>
    /// Remaining seconds: whole ticks times tick length, minus the partial tick already
    /// accumulated. Example: 10 ticks, SecondPerTick 2 and timer 0.5 give 19.5.
    /// </summary>
    public float GetNextMonsterTime()
    {
        return _playerData.NextMonsterTick *Singleton<GlobalDefine>.Instance.SecondPerTick - _playerData.GameUpdateTimer;
    }
    /// <summary>
    /// Remaining ticks divided by the full wait for the current monster count, so it starts near 1
    /// and falls to 0. With no monsters the full wait is still 80, so the divisor is never 0.
    /// </summary>
    public float GetNextMonsterProgress()
    {
        List<MonsterData> allMonsterData = Singleton<Player>.Instance.GetAllMonsterData();
        float fullSpendTime = allMonsterData.Count / 20 * 600 + allMonsterData.Count / 5 * 300 + (allMonsterData.Count + 2) * 40;
        return _playerData.NextMonsterTick/ fullSpendTime;
    }
    /// <summary>
    /// Runs exactly one tick; if no monster is pending, the countdown is first set to 100.
    /// </summary>
    public void OnNewbieGroundUpdate()
    {
        if (_playerData.NextMonsterData == null)
        {
            _playerData.NextMonsterTick = 100;
        }
        GameUpdate(1);
    }

    /// <summary>
    /// Linear scan over the cached tiles; returns null when no tile has those coordinates.
    /// </summary>
    public TileGround GetTileByCoordinate(int x ,int y)
    {
        foreach(TileGround _tileGround in GetAllTileGround())
        {
            if(_tileGround._CoorX == x && _tileGround._CoorY==y)
            {
                return _tileGround;
            }
        }
        return null;
    }

    /// <summary>
    /// Collects every tile within the given DistanceOfTile distance of (x, y);
    /// GetNearTileByCoordinate strips the center tile from this result.
    /// </summary>
    public List<TileGround> GetTileAreaByCoordinate(int x , int y ,int distance)
    {
        List<TileGround> resultTilesList = new List<TileGround>();

        foreach(TileGround _tileGround in GetAllTileGround())
        {
            if(Singleton<GlobalDefine>.Instance.DistanceOfTile(_tileGround._CoorX , _tileGround._CoorY , x , y) <= distance)
            {
                resultTilesList.Add(_tileGround);
            }
        }

        return resultTilesList;
    }

    /// <summary>
    /// Returns the tiles flagged as part of a combined ground whose combine center is (x, y).
    /// </summary>
    public List<TileGround> GetCombineTileArea(int x, int y) {
        List<TileGround> resultTilesList = new List<TileGround>();

        foreach (TileGround _tileGround in GetAllTileGround()) {
            if (_tileGround._TileGroundData.IsCombineGround && _tileGround._TileGroundData.CombineCenter_coorX == x && _tileGround._TileGroundData.CombineCenter_coorY == y) {
                resultTilesList.Add(_tileGround);
            }
        }

        return resultTilesList;
    }

    /// <summary>
    /// A tag packs coordinates as x * 1000 + y, so 12034 maps to (12, 34); y must stay below 1000.
    /// </summary>
    public TileGround GetTileByTag(int tag)
    {
        return GetTileByCoordinate(tag/1000,tag%1000);
    }

    public List<TileGround> GetNearTileByCoordinate(int x ,int y)
    {
        List<TileGround> resultTilesList = new List<TileGround>();

        foreach(TileGround _tileGround in GetTileAreaByCoordinate(x,y,1))
        {
            if(x == _tileGround._CoorX && y == _tileGround._CoorY)
            {
                continue;
            }
            resultTilesList.Add(_tileGround);
        }

        return resultTilesList;
    }

    /// <summary>
    /// True once the pending time is strictly more than one tick length.
    /// </summary>
    public bool isGameUpdating()
    {
        return _playerData.GameUpdateTimer > Singleton<GlobalDefine>.Instance.SecondPerTick;
    }

    //Energy System
    public void gainEnergy(int gain)
    {
        // Negative values spend energy; there is no lower bound here, so callers check the balance
        // first.
        _playerData.Energy += gain;
        Singleton<UIManager>.Instance.refreshEnergy();
    }
    //GameCoin System
    public void gainGameCoin(int gain)
    {
        // Coin changes also request a save at the end of the next Update.
        _playerData.GameCoin += gain;
        Singleton<UIManager>.Instance.refreshCoin();
        isSave = true;
    }

    /// <summary>
    /// Pausing only stops tick consumption; see _PauseUpdate.
    /// </summary>
    public void setPauseUpdate(bool pause)
    {
        _PauseUpdate = pause;
    }

    //Rain System
    public ERROR_CODE RainByCoordinate(int x ,int y)
    {
        // Returns NOT_FOUND for unknown coordinates, otherwise the tile's own result from Rain.
        TileGround _tileGround = GetTileByCoordinate(x,y);
        if(_tileGround == null)
        {
            return ERROR_CODE.NOT_FOUND;
        }

        return _tileGround.Rain();
    }

    //Monster Data
    public List<MonsterData> GetMonsterDataByID(int ID)
    {
        // Each tile contributes at most one record for the ID, since GetMonsterData(ID) returns a
        // single record.
        List<MonsterData> resultList = new List<MonsterData>();
        foreach(TileGround _tileGround in GetAllTileGround())
        {
            MonsterData _monsterData = _tileGround.GetMonsterData(ID);

            if(_monsterData!=null)
            {
                resultList.Add(_monsterData);
            }
        }
        return resultList;
    }
    /// <summary>
    /// Builds a fresh flattened list on every call; the wait formulas call it to get the monster
    /// count.
    /// </summary>
    public List<MonsterData> GetAllMonsterData()
    {
        List<MonsterData> resultList = new List<MonsterData>();
        foreach (TileGround _tileGround in GetAllTileGround())
        {
            List<MonsterData> _monstersData = _tileGround.GetMonsterData();
            if (_monstersData != null)
            {
                resultList.AddRange(_monstersData);
            }
        }

        return resultList;
    }

    /// <summary>
    /// Counts tiles holding at least one monster.
    /// </summary>
    public int GetVitalTileCount()
    {
        int tileCount = 0;
        List<MonsterData> resultList = new List<MonsterData>();
        foreach (TileGround _tileGround in GetAllTileGround())
        {
            List<MonsterData> _monstersData = _tileGround.GetMonsterData();
            if (_monstersData != null) {
                if (_monstersData.Count > 0)
                    tileCount++;
            }
        }

        return tileCount;
    }

    /// <summary>
    /// Counts monsters with the given ID over all tiles.
    /// </summary>
    public int GetMonsterCount(int ID)
    {
        int count = 0;
        List<MonsterData> allMonsterData = GetAllMonsterData();

        foreach (MonsterData data in allMonsterData)
        {
            if (data._MonsterID == ID)
                count++;
        }

        return count;
    }

    //Achievement
    public void updateAchievement()
    {
        // Counts the set AchievementFlag entries 1 through 9 (index 0 is not counted) and stores
        // the total, rather than incrementing, as the Geologist counter.
        int a = 0;
        for (int i = 1; i <= 9; i++)
        {
            if(_playerData.AchievementFlag[i])
            {
                a++;
            }
        }
        _playerData.AchievementCounter[(int)AchievementCounter.Geologist] = a;

        achievementChecker(AchievementCounter.Geologist);
    }

    /// <summary>
    /// Builds the set of monster IDs now present, then moves each field-guide entry. Present:
    /// Undiscover becomes Appear with a NewMonster timeline entry, Disappear becomes Appear,
    /// Extinct becomes Discover and counts for Geneticist. Absent: Appear becomes Disappear,
    /// Discover becomes Extinct and counts for Historian. Other states are left as they are.
    /// </summary>
    public void recordMonster()
    {
        List<MonsterData> allMonsterList = GetAllMonsterData();
        Dictionary<int, MonsterTableData> haveMonster = new Dictionary<int, MonsterTableData>();
        for (int i = 0; i < allMonsterList.Count; i++) {
            if (!haveMonster.ContainsKey(allMonsterList[i]._MonsterID)) {
                haveMonster.Add(allMonsterList[i]._MonsterID, allMonsterList[i]._MonsterTableData);
            }
        }
        foreach(var pair in monsterIllustration) {
            if (haveMonster.ContainsKey(pair.Key)) {
                if (pair.Value.currentState == MonsterState.Undiscover) {
                    pair.Value.currentState = MonsterState.Appear;
                    Singleton<TimeLineManager>.Instance.add(System.DateTime.Now, TimeLineEvent.NewMonster, pair.Key.ToString());
                }
                else if (pair.Value.currentState == MonsterState.Disappear) {
                    pair.Value.currentState = MonsterState.Appear;
                }
                else if (pair.Value.currentState == MonsterState.Extinct) {
                    Singleton<AnalyticsManager>.Instance.LogEvent(AnalyticsEventCategory.FieldGuide, "CreatureRestore", pair.Key.ToString(), 0);
                    pair.Value.currentState = MonsterState.Discover;
                    _playerData.AchievementCounter[(int)AchievementCounter.Geneticist]++;
                    achievementChecker(AchievementCounter.Geneticist);

                }
            }
            else if (!haveMonster.ContainsKey(pair.Key) ) {
                if (pair.Value.currentState == MonsterState.Appear) {
                    pair.Value.currentState = MonsterState.Disappear;
                    Singleton<AnalyticsManager>.Instance.LogEvent(AnalyticsEventCategory.FieldGuide, "CreatureDisappear", pair.Key.ToString(), 0);
                }
                else if (pair.Value.currentState == MonsterState.Discover) {
                    pair.Value.currentState = MonsterState.Extinct;

                    Singleton<AnalyticsManager>.Instance.LogEvent(AnalyticsEventCategory.FieldGuide, "CreatureExtinct", pair.Key.ToString(), 0);
                    //TimeLine
                    string iconPath = null;
                    // Pads single-digit IDs so icon names have two digits: ID 7 gives prefix +
                    // "07_Extinct", ID 12 gives prefix + "12_Extinct".
                    if (pair.Key < 10) {
                        iconPath = Singleton<TimeLineManager>.Instance.iconPrefix + "0";
                    }
                    else {
                        iconPath = Singleton<TimeLineManager>.Instance.iconPrefix;
                    }
                    TimeLineData _TimeLineData = new TimeLineData(iconPath + pair.Key.ToString() + "_Extinct", 6002, false, string.Empty);
                    Singleton<TimeLineManager>.Instance.add(System.DateTime.Now, _TimeLineData);

                    _playerData.AchievementCounter[(int)AchievementCounter.Historian]++;
                    achievementChecker(AchievementCounter.Historian);
                }
            }
        }
    }

    //Boost
    public int GetBoostMonsterCost()
    {
        // No pending monster means nothing to skip, so the cost is 0.
        if (_playerData.NextMonsterData == null )
        {
            return 0;
        }

		// Remaining seconds divided by SecondsPerDiamond, with a fractional result rounded up.
		// Example: 100 ticks at 3 seconds each is 300 seconds, and at 60 seconds per diamond the
		// cost is 5.
		return (int)Math.Ceiling((_playerData.NextMonsterTick * Singleton<GlobalDefine>.Instance.SecondPerTick / Singleton<GlobalDefine>.Instance.SecondsPerDiamond));
    }
	/// <summary>
	/// Pays in GameCoin; when the balance is short it returns false and changes nothing.
	/// </summary>
	public bool BoostMonsterWithDiamond()
	{
		int cost = GetBoostMonsterCost();
		if (_playerData.GameCoin >= cost) {
			gainGameCoin (-cost);
			BoostMonsterClock ();
			return true;
		}
		return false;
	}

    /// <summary>
    /// Energy price is the diamond price times BoostEnergyCostPerDiamond.
    /// </summary>
    public int GetBoostMonsterEnergyCost()
    {
        if (_playerData.NextMonsterData == null)
        {
            return 0;
        }
        return GetBoostMonsterCost() * Singleton<GlobalDefine>.Instance.BoostEnergyCostPerDiamond;
    }
    /// <summary>
    /// Pays in energy; when the balance is short it returns false and changes nothing.
    /// </summary>
    public bool BoostMonsterWithEnergy()
    {
        int cost = GetBoostMonsterEnergyCost();
        if (_playerData.Energy >= cost)
        {
            gainEnergy(-cost);
            BoostMonsterClock();
            return true;
        }
        return false;
    }

    /// <summary>
    /// A countdown of 0 makes the next tick's MonsterUpdate handle the search as expired.
    /// </summary>
    public void BoostMonsterClock()
    {
        _playerData.UsedMonsterBoost++;
        Singleton<AnalyticsManager>.Instance.LogEvent(AnalyticsEventCategory.Shop, "AfterTimeMachine", string.Empty, _playerData.UsedMonsterBoost);
        _playerData.NextMonsterTick = 0;
    }
    /// <summary>
    /// Skips the given number of ticks, clamping the countdown at 0.
    /// </summary>
    public void BoostMonsterClockWithTime(int ticks)
    {
        _playerData.UsedMonsterBoost++;
        Singleton<AnalyticsManager>.Instance.LogEvent(AnalyticsEventCategory.Shop, "AfterADTimeMachine", string.Empty, _playerData.UsedMonsterBoost);

        if (_playerData.NextMonsterTick-ticks <= 0)
        {
            _playerData.NextMonsterTick = 0;
        }
        else
        {
            _playerData.NextMonsterTick -= ticks;
        }
    }

    // Mark--Load And Save
    public void LoadRecord(bool isFromCloud, string cloudData) {
        // Starts a new session for the timing event logged by SaveRecord.
        _LounchTimer = 0;
        Debug.Log("Load : " + isFromCloud + " , " + cloudData);
        SaveData data = SaveSystem.load(isFromCloud, cloudData);
		Debug.Log ("Load Xmas : ");
        // Replaces the whole player data object, including anything Start set.
        _playerData = data.playerData;
        _playerData.GameTime = data.playerData.GameTime;
        // A save without event data keeps the current EventManager.
        if (data.eventManager != null) {
            _EventManager = data.eventManager;
        }
        else {
            Debug.LogError("EventManager Data Error");
        }
        // Entries for table monsters missing from the save are added as Undiscover; if the save
        // has no field guide at all, the current dictionary is kept.
        if (data.monsterIllustration != null) {
            monsterIllustration = data.monsterIllustration;
            foreach (var pair in Singleton<TableManager>.Instance._MonsterTable) {
                if (!monsterIllustration.ContainsKey(pair.Value.id)) {
                    MonsterIllustrationData _mData = new MonsterIllustrationData(pair.Value, MonsterState.Undiscover, 0);
                    monsterIllustration.Add(pair.Key, _mData);
                }
            }
        }
        

        // Offline catch-up: the time since the saved GameTime is added, capped at 86400 seconds
        // (one day); a negative gap, from a clock set back, adds nothing. Example: 30 hours away
        // adds 86400, which Update then consumes as ticks.
        TimeSpan _TimeSpan = DateTime.Now - _playerData.GameTime;
        if (_TimeSpan.TotalSeconds >= 86400)
        {
            _playerData.GameUpdateTimer += 86400;//60 * 60 * 24;
        }
        else
			if (_TimeSpan.TotalSeconds < 0) {
            _playerData.GameUpdateTimer += 0;
        }
        else {
            _playerData.GameUpdateTimer += (float)_TimeSpan.TotalSeconds;
        }
			// Keeps the timer from starting negative.
			if (_playerData.GameUpdateTimer < 0) {
				_playerData.GameUpdateTimer = 0;
			}

        //Update TileData
        foreach (TileGroundData tile in data.tileGroundDatas)
        {
            TileGround _tile;
            _tile = GetTileByTag(tile._AreaTag);
            if (_tile == null)
                continue;
            _tile._TileGroundData = tile;
            _tile.SetDisplayGroundDirty();
            foreach (MonsterData monsterData in tile._monsters)
            {
                monsterData.SetDataFromRecord(_tile);
            }
        }

        // Applies the saved music on/off setting.
        Singleton<AudioManager>.Instance.musicManagement(_playerData.isMusicOn);

        //for inventory
        Singleton<ItemBagManager>.Instance.RecycleInventoryAmount();

        // Migrations run last because they change the tiles, events and pending monster restored
        // above.
        int nowVersionCode = GetVersionCode();
        EditVersionData(nowVersionCode);
    }

    public void SaveRecord()
    {
        // Logs the session length in whole seconds before saving.
        Singleton<AnalyticsManager>.Instance.LogTimingEvent(AnalyticsEventCategory.Map.ToString(), (long)_LounchTimer, "InGame", string.Empty);

        // Collects the live tile data objects for SaveSystem.save.
        List<TileGroundData> _TileGroundDatas = new List<TileGroundData>();
        foreach (TileGround _tile in GetAllTileGround())
        {
            _TileGroundDatas.Add(_tile._TileGroundData);
        }

        Dictionary<DateTime, TimeLineData> tempTimeLine = null;
        // With no TimeLineManager, null is passed as the timeline.
        if (Singleton<TimeLineManager>.Instance != null) {
            tempTimeLine = Singleton<TimeLineManager>.Instance.saveTimeLine();
        }
        
        Debug.Log("##Save Record");
        // Every save, including the 60-second auto save, also submits a leaderboard score.
        SaveSystem.save(this, _TileGroundDatas, tempTimeLine);
        sendLeatherboardData();
    }

    /// <summary>
    /// Score is the number of field-guide entries in Discover or Extinct; Appear and Disappear are
    /// not counted.
    /// </summary>
    public void sendLeatherboardData() {
        int discoverCount = 0;
        foreach (var pair in Singleton<Player>.Instance.monsterIllustration) {
            if (pair.Value.currentState == MonsterState.Discover || pair.Value.currentState == MonsterState.Extinct) {
                discoverCount++;
            }
        }
        Social.ReportScore(discoverCount, leaderBoardId, summitScoreCallBack);
    }

	/// <summary>
	/// Five reward tiers; RewardCounter picks the tier target. When the counter reaches it, a hint
	/// is shown once per title and tier, guarded by hintRecord. Example: RewardCounter 2, Target[2]
	/// 10 and a counter of 10 show the title text plus "3" under key title + "3". Play Games is
	/// incremented by 1 only when Target[1] is not 0.
	/// </summary>
	public void achievementChecker(AchievementCounter data )
	{
		AchievementTableData Achievementdata = Singleton<TableManager>.Instance.GetAchievementTableByID((int)data);
		int RewardCounter = Singleton<Player>.Instance._playerData.AchievementRewardCounter[(int)data];
		if (RewardCounter < 5) {
                if (Singleton<Player>.Instance._playerData.AchievementCounter[(int)data] >= Achievementdata.Target[RewardCounter]) {
                    string _AchievementHint = Singleton<TableManager>.Instance._LocalizationTextTable[Achievementdata.Title].textDic[Singleton<Player>.Instance._CurrentLanguage] + (RewardCounter + 1).ToString();
                    string key = Achievementdata.Title.ToString() + (RewardCounter + 1).ToString();
                    if (!_playerData.hintRecord.Contains(key)) {
                        //Achievement completed
                        Singleton<UIManager>.Instance.hintLabel.addEvent(_AchievementHint);
                        _playerData.hintRecord.Add(key);
                        if (Achievementdata.Target[1] != 0) {
                            PlayGamesPlatform.Instance.IncrementAchievement(Singleton<GlobalDefine>.Instance.GetAchievementID(data), 1, OnUpdateAchievementCallback);
                        }

                    }
                }
			
		}
	}

    /// <summary>
    /// Going to background saves during gameplay. Returning adds the time away, capped at one day,
    /// and opens daily rewards during gameplay; the login check runs on every return.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        Debug.Log("Application Pause");
        if(pauseStatus)
        {

            if (Singleton<GameController>.Instance.CurrentGameState == GameState.EGS_Gameplay)
            {
                SaveRecord();
            }
        }
        else
        {
            if (Singleton<GameController>.Instance.CurrentGameState == GameState.EGS_Gameplay)
            {                
                TimeSpan _TimeSpan = DateTime.Now - _playerData.GameTime ;
                if(_TimeSpan.TotalSeconds >= 86400)
                {
                    _playerData.GameUpdateTimer += 86400;//60 * 60 * 24;
                }
                else
                {
                    _playerData.GameUpdateTimer += (float)_TimeSpan.TotalSeconds;
                }

                Singleton<GameController>.Instance.setAndOpenDailyRewards();
                }
            Singleton<GameController>.Instance.CheckLogin();
        }
    }

    /// <summary>
    /// Maps the device language to a supported one: generic and Traditional Chinese both become
    /// Chinese, and unlisted languages become English.
    /// </summary>
    public void configueLanguage() {
        switch (Application.systemLanguage) {
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseTraditional:
                _playerData.currentLanguage = SystemLanguage.Chinese;
                break;
            case SystemLanguage.ChineseSimplified:
                _playerData.currentLanguage = SystemLanguage.ChineseSimplified;
                break;
            case SystemLanguage.English:
                _playerData.currentLanguage = SystemLanguage.English;
                break;
            case SystemLanguage.Spanish:
                _playerData.currentLanguage = SystemLanguage.Spanish;
                break;
            case SystemLanguage.French:
                _playerData.currentLanguage = SystemLanguage.French;
                break;
            case SystemLanguage.Russian:
                _playerData.currentLanguage = SystemLanguage.Russian;
                break;
            case SystemLanguage.German:
                _playerData.currentLanguage = SystemLanguage.German;
                break;
            case SystemLanguage.Japanese:
                _playerData.currentLanguage = SystemLanguage.Japanese;
                break;
            case SystemLanguage.Korean:
                _playerData.currentLanguage = SystemLanguage.Korean;
                break;
            default:
                _playerData.currentLanguage = SystemLanguage.English;
                break;
        }
    }

    /// <summary>
    /// Does nothing unless a user is signed in; the text is kept for the open callback, which
    /// writes it.
    /// </summary>
    public void saveToCloud(string saveDataText) {
        if (Social.localUser.authenticated) {
            this.saveDataText = saveDataText;
            (Social.Active as PlayGamesPlatform).SavedGame.OpenWithManualConflictResolution(Singleton<GlobalDefine>.Instance.CloudSaveFileName, DataSource.ReadCacheOrNetwork, true, ResolveConflict, OnSavedGameOpened);
        }
    }

    /// <summary>
    /// On a conflict the unmerged copy is always chosen, and its data is never inspected.
    /// </summary>
    private void ResolveConflict(IConflictResolver resolver, ISavedGameMetadata original, byte[] originalData, ISavedGameMetadata unmerged, byte[] unmergedData) {
        resolver.ChooseMetadata(unmerged);
    }

    /// <summary>
    /// Writes the text as ASCII bytes with an empty metadata update; on a failed open nothing is
    /// written.
    /// </summary>
    private void OnSavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game) {
        if (status == SavedGameRequestStatus.Success) {
            byte[] data = System.Text.Encoding.ASCII.GetBytes(saveDataText);
            SavedGameMetadataUpdate updatedMetadata;
            SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
            updatedMetadata = builder.Build();
            (Social.Active as PlayGamesPlatform).SavedGame.CommitUpdate(game, updatedMetadata, data, OnSavedGameDataWritten);
        }
    }

    /// <summary>
    /// Write completion is ignored.
    /// </summary>
    private void OnSavedGameDataWritten(SavedGameRequestStatus status, ISavedGameMetadata game) {
    }

    /// <summary>
    /// Callback for Social.ReportScore; only logs the outcome.
    /// </summary>
    public void summitScoreCallBack(bool isSummit) {
        if (isSummit) {
            Debug.Log("End of Summit");
        }
        else {
            Debug.Log("Summit Fail");
        }
    }

    /// <summary>
    /// Achievement increment results are ignored.
    /// </summary>
    public void OnUpdateAchievementCallback(bool isSuccess) {
        return;
    }

	/// <summary>
	/// Each block runs once, when the stored LastVersionCode is below a threshold and the running
	/// code has reached it; the code is then stored. Example: last 10300, now 20100 runs the 10400,
	/// 10407 and 20000 blocks but not 20200.
	/// </summary>
	public void EditVersionData(int bundleVersionCode) {
		string nowVersion = Application.version;

		// Expires older timed events, removes Reserve effects when the NatureReserve event exists,
		// and sets mission conditions for existing Ape and Hotel events.
		if (Singleton<Player> .Instance._playerData.LastVersionCode < 10400 && 10400 <= bundleVersionCode) {
			//舊存檔新增的限時活動沒有結束時間，需要給予手動結束時間
			EventData data = _EventManager.GetEventData(IslandEventType.MonsterHunter);
			if (data != null)
				data._Expired = true;
			data = _EventManager.GetEventData(IslandEventType.LakeExperiment);
			if (data != null)
				data._Expired = true;
			data = _EventManager.GetEventData(IslandEventType.NatureReserve);
			if (data != null) {
				data._Expired = true;
				foreach (TileGround i in Singleton<Player>.Instance.GetAllTileGround()) {
					if (i.HasEffect(TileGroundEffectType.Reserve)){
						i.RemoveEffect(TileGroundEffectType.Reserve);
					}
				}
			}

			data = _EventManager.GetEventData(IslandEventType.Ape);
			if (data != null) {
				_playerData.missionData.ApeCondition = true;
			}

			data = _EventManager.GetEventData(IslandEventType.Hotel);
			if (data != null) {
				_playerData.missionData.HotelCondition = true;
			}
		}

		// Toxic values above 50 are reset to 4, then a localized notice is shown.
		if (Singleton<Player> .Instance._playerData.LastVersionCode <= 10407 && 10407 < bundleVersionCode) {
			foreach (TileGround tile in _tileGrounds) {
				if (tile._TileGroundData._Toxic > 50)
					tile._TileGroundData._Toxic = 4;
			}

			Singleton<UIManager>.Instance.PushMessage(Singleton<TableManager>.Instance._LocalizationTextTable[2159].textDic[Singleton<Player>.Instance._CurrentLanguage]);
		}

		// Shows a localized notice, then keeps only the first Hotel event and expires any later
		// ones.
		if (Singleton<Player> .Instance._playerData.LastVersionCode < 20000 && 20000 <= bundleVersionCode) {
			List<MonsterData> allMonster = GetAllMonsterData();
			int[] delid = new int[] {
				2, 3, 
				7, 9, 
				11, 13, 
				19, 21, 
				29, 35, 
				38, 40,
				43, 44, 
				48, 55,
				57, 58, 59, 60
			};
			for (int i = 0; i < delid.Length; i++) {
				int delCount = 0;
				for (int j = 0; j < allMonster.Count; j++) {
					if (allMonster [j]._MonsterID == delid [i]) {
						delCount++;
					}
				}
			}

			string delMessage = string.Format (Singleton<TableManager>.Instance._LocalizationTextTable [2163].textDic [Singleton<Player>.Instance._CurrentLanguage], 5 );
			Singleton<UIManager>.Instance.PushMessage (delMessage);

            // Set by the first Hotel event found; each later Hotel event is expired.
            bool event205keep = false;
            for (int i = 0; i < _EventManager._EventDataList.Count; i++) {
                if (_EventManager._EventDataList[i]._Type == IslandEventType.Hotel) {
                    if (!event205keep) {
                        event205keep = true;
                    } else {
                        _EventManager._EventDataList[i]._Expired = true;
                    }
                }
            }

        }


		// A pending monster is placed directly on its tile and the search restarts with a 300-tick
		// wait.
		if (Singleton<Player> .Instance._playerData.LastVersionCode < 20200 && 20200 <= bundleVersionCode) {
			Singleton<ItemBagManager>.Instance.UpdateBag (3, 3);

			List<MonsterData> allMonsterData = Singleton<Player>.Instance.GetAllMonsterData();
			if (_playerData.NextMonsterData != null) {
				TileGround island = GetTileByTag (_playerData.NextMonsterData._AreaTag);
				_playerData.NextMonsterData.SetDataFromRecord (island);
				island._TileGroundData._monsters.Add (_playerData.NextMonsterData);
				_playerData.NextMonsterData = null;
			}
			_playerData.NextMonsterTick = 300;

			string message = Singleton<TableManager>.Instance._LocalizationTextTable [2199].textDic [Singleton<Player>.Instance._CurrentLanguage];
			Singleton<UIManager>.Instance.PushMessage( message);
		}



		// Stored so the migrations above do not run again on the next load.
		Singleton<Player> .Instance._playerData.LastVersionCode = bundleVersionCode;
		Singleton<Player> .Instance._playerData.LastVersion = nowVersion;
	}

	/// <summary>
	/// Wait formula times 1.5, formatted as seconds. Example: 25 monsters give 3180 * 1.5 = 4770,
	/// shown as "01:19:30"; with no monsters 80 * 1.5 = 120 gives "02:00".
	/// </summary>
	public string GetMonsterTime()
	{
		List<MonsterData> allMonsterData = Singleton<Player>.Instance.GetAllMonsterData();
		int restSpendTime = (int)((allMonsterData.Count / 20 * 600 + allMonsterData.Count / 5 * 300 + (allMonsterData.Count + 2) * 40)*1.5 );
		int hours = restSpendTime / 3600;
		int minutes = (restSpendTime % 3600) / 60;
		int seconds = (restSpendTime % 3600) % 60;

		if ( hours > 0) {
			return string.Format ("{0:00}:{1:00}:{2:00}", hours, minutes, seconds);
		} else {
			return string.Format ("{0:00}:{1:00}", minutes, seconds);
		}
	}

	/// <summary>
	/// Reads the build version code through a static Java method by way of AndroidJavaClass,
	/// Unity's Android-only bridge.
	/// </summary>
	public int GetVersionCode()
	{
		int versionCode = 0;
		using (AndroidJavaClass playerClass = new AndroidJavaClass("com.lanratra.MainActivity"))
                {
			versionCode = playerClass.CallStatic<int>("GetBundleVersionCode"); 
		}
		Debug.Log ("Current Version : " + versionCode);

		return versionCode;
	}

}
