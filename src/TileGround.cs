using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One hex tile of the island. Its water gives its water rank (WaterRank table); its height and water
/// rank give its ground (Ground table); the ground gives food (GroundInfo table) that its creatures
/// eat, and loses water every consume interval. Ocean and River tiles keep their ground.
/// </summary>
public class TileGround : MonoBehaviour
{
    public int _CoorX;
    public int _CoorY;
    public int _AreaTag;
    public int _Height;
    public int _CurrentWaterRank = 1;
    public GroundType _DisplayGroundType;
    public TileGroundData _TileGroundData = new TileGroundData();

    // The ground's art; its animator plays the plant wave.
    public SpriteRenderer GroundSprite;

    private List<TileGround> _NearGrounds;

    static TableManager Tables
    {
        get { return Singleton<TableManager>.Instance; }
    }

    static GlobalDefine Define
    {
        get { return Singleton<GlobalDefine>.Instance; }
    }

    /// <summary>
    /// The tile's ground at the start: its water is the least that gives that ground at its height.
    /// </summary>
    public void SetStartGround(GroundType ground)
    {
        _TileGroundData._AreaTag = _AreaTag;
        _TileGroundData._CurrentGroundType = ground;
        if (Tables._GroundTable.ContainsKey(_Height))
        {
            GroundType[] grounds = Tables._GroundTable[_Height].GroundOfWaterRank;
            int rank = Array.IndexOf(grounds, ground) + 1;
            if (rank > 0)
            {
                _TileGroundData._Water = Tables._WaterRankTable[rank].MinWater;
            }
        }
        _CurrentWaterRank = GetWaterRank();
        FoodUpdate();
        SetDisplayGroundDirty();
    }

    // Water ranks

    public int GetWaterRank()
    {
        return WaterRankOf(_TileGroundData._Water);
    }

    static int WaterRankOf(int water)
    {
        int rank = 1;
        foreach (KeyValuePair<int, WaterRankData> pair in Tables._WaterRankTable)
        {
            if (water >= pair.Value.MinWater && pair.Key > rank)
            {
                rank = pair.Key;
            }
        }
        return rank;
    }

    static int TopWaterRank
    {
        get
        {
            int top = 1;
            foreach (int rank in Tables._WaterRankTable.Keys)
            {
                top = Mathf.Max(top, rank);
            }
            return top;
        }
    }

    public bool IsTopWaterRank()
    {
        return GetWaterRank() >= TopWaterRank;
    }

    /// <summary>
    /// The tiles that rain and sun act on: the whole area on a combined ground's center.
    /// </summary>
    List<TileGround> WeatherArea()
    {
        if (_TileGroundData.IsCombineCenter)
        {
            return Singleton<Player>.Instance.GetCombineTileArea(_CoorX, _CoorY);
        }
        return new List<TileGround>() { this };
    }

    /// <summary>
    /// The water that lifts the tile to the next rank's least water; 0 at the top rank.
    /// </summary>
    public int GetRainWaterRequirement()
    {
        if (IsTopWaterRank())
        {
            return 0;
        }
        int target = Tables._WaterRankTable[GetWaterRank() + 1].MinWater;
        int water = 0;
        foreach (TileGround tile in WeatherArea())
        {
            water += Mathf.Max(0, target - tile._TileGroundData._Water);
        }
        return water;
    }

    public int GetRainEnergyRequirement()
    {
        return GetRainWaterRequirement() * Define.EnergyConsumeRainingPerWater;
    }

    /// <summary>
    /// The sun dries the tile to just below its rank's least water, so into the rank below; on the
    /// lowest rank down to 1.
    /// </summary>
    int SunWaterTarget()
    {
        int rank = GetWaterRank();
        return rank > 1 ? Tables._WaterRankTable[rank].MinWater - 1 : 1;
    }

    int GetSunWaterRequirement()
    {
        int target = SunWaterTarget();
        int water = 0;
        foreach (TileGround tile in WeatherArea())
        {
            water += Mathf.Max(0, tile._TileGroundData._Water - target);
        }
        return water;
    }

    public int GetSunEnergyRequirement()
    {
        return GetSunWaterRequirement() * Define.EnergyConsumeSunPerWater;
    }

    ERROR_CODE WeatherRefusal()
    {
        if (HasEffect(TileGroundEffectType.Hotel))
            return ERROR_CODE.HOTEL_EFFECT;
        if (HasEffect(TileGroundEffectType.Reserve))
            return ERROR_CODE.RESERVE;
        if (_TileGroundData.IsCombineGround && !_TileGroundData.IsCombineCenter)
            return ERROR_CODE.NOT_CENTER;
        return ERROR_CODE.SUCCESS;
    }

    /// <summary>
    /// Lifts the water to the next rank for its energy; the ground follows at the next ground update.
    /// </summary>
    public ERROR_CODE Rain()
    {
        ERROR_CODE refusal = WeatherRefusal();
        if (refusal != ERROR_CODE.SUCCESS)
            return refusal;
        if (IsTopWaterRank())
            return ERROR_CODE.UPPERBOUND;
        int cost = GetRainEnergyRequirement();
        if (Singleton<Player>.Instance._playerData.Energy < cost)
            return ERROR_CODE.ENERGY_NOT_ENOUGH;

        int target = Tables._WaterRankTable[GetWaterRank() + 1].MinWater;
        Singleton<Player>.Instance.gainEnergy(-cost);
        foreach (TileGround tile in WeatherArea())
        {
            tile._TileGroundData._Water = Mathf.Max(target, tile._TileGroundData._Water);
            tile.SetGroundWaterDirty();
        }
        // The sun is offered once a ground has been rained to its top.
        if (IsTopWaterRank())
        {
            Singleton<Player>.Instance._playerData.SunAvailable = true;
        }
        Singleton<AnalyticsManager>.Instance.LogEvent(AnalyticsEventCategory.Map, "Rain", _AreaTag.ToString(), cost);
        return ERROR_CODE.SUCCESS;
    }

    /// <summary>
    /// Dries the water to the rank below for its energy.
    /// </summary>
    public ERROR_CODE Sun()
    {
        if (!Singleton<Player>.Instance._playerData.SunAvailable)
            return ERROR_CODE.WRONG_STATE;
        ERROR_CODE refusal = WeatherRefusal();
        if (refusal != ERROR_CODE.SUCCESS)
            return refusal;
        if (_TileGroundData._Water <= 1)
            return ERROR_CODE.LOWERBOUND;
        int cost = GetSunEnergyRequirement();
        if (Singleton<Player>.Instance._playerData.Energy < cost)
            return ERROR_CODE.ENERGY_NOT_ENOUGH;

        int target = SunWaterTarget();
        Singleton<Player>.Instance.gainEnergy(-cost);
        foreach (TileGround tile in WeatherArea())
        {
            tile._TileGroundData._Water = Mathf.Min(target, tile._TileGroundData._Water);
            tile.SetGroundWaterDirty();
        }
        Singleton<AnalyticsManager>.Instance.LogEvent(AnalyticsEventCategory.Map, "Sun", _AreaTag.ToString(), cost);
        return ERROR_CODE.SUCCESS;
    }

    // Ticks

    bool IsBesideRiver()
    {
        List<TileGround> rivers = new List<TileGround>(Define._River1);
        rivers.AddRange(Define._River2);
        if (rivers.Contains(this))
            return true;
        foreach (TileGround near in GetNearGrounds())
        {
            if (rivers.Contains(near))
                return true;
        }
        return false;
    }

    static string Family(GroundType type)
    {
        string[] parts = type.ToString().Split('_');
        return parts.Length > 1 ? parts[1] : parts[0];
    }

    /// <summary>
    /// Once each consume interval: the ground loses its water, less beside a river and more in a
    /// desert, as GlobalDefine's river and desert effects say.
    /// </summary>
    public void waterConsume()
    {
        GroundType type = _TileGroundData._CurrentGroundType;
        if (!Tables._GroundInfoTable.ContainsKey((int)type))
            return;
        float consume = Tables._GroundInfoTable[(int)type].WaterConsume;
        if (IsBesideRiver())
        {
            consume = consume * Define.WaterConsumeMultiplierRiverEffect - Define.WaterConsumeSubtractionRiverEffect;
        }
        if (Family(type) == "Desert")
        {
            consume = consume * Define.WaterConsumeMultiplierDesertEffect + Define.WaterConsumeAddendDesertEffect;
        }
        _TileGroundData._Water = Mathf.Clamp(_TileGroundData._Water - Mathf.RoundToInt(consume), 0, Define.MaxWater);
        SetGroundWaterDirty();
    }

    /// <summary>
    /// Timed effects count down and end at zero. Toxic falls by one level each quarter of
    /// ToxicConsumeTick, so a full poison (4) is gone after ToxicConsumeTick.
    /// </summary>
    public void TilegroundEffectConsume(int ticks)
    {
        foreach (TileGroundEffectType effect in new List<TileGroundEffectType>(_TileGroundData._Effects.Keys))
        {
            int left = _TileGroundData._Effects[effect];
            if (left <= 0)
                continue;
            left -= ticks;
            if (left <= 0)
                RemoveEffect(effect);
            else
                _TileGroundData._Effects[effect] = left;
        }

        if (_TileGroundData._Toxic > 0)
        {
            int step = Mathf.Max(1, Define.ToxicConsumeTick / 4);
            _TileGroundData._ToxicTicks += ticks;
            while (_TileGroundData._ToxicTicks >= step && _TileGroundData._Toxic > 0)
            {
                _TileGroundData._ToxicTicks -= step;
                _TileGroundData._Toxic--;
            }
            if (_TileGroundData._Toxic == 0)
            {
                _TileGroundData._ToxicTicks = 0;
                Singleton<ToxicEffectControl>.Instance.SetToxicEffectDirty();
            }
        }
    }

    /// <summary>
    /// The ground follows the water rank and the height (Ground table); a combined ground keeps its
    /// kind and takes the stage of its rank. A change goes on the timeline; each kind of ground seen
    /// sets its geologist flag.
    /// </summary>
    public void changeGround()
    {
        GroundType current = _TileGroundData._CurrentGroundType;
        int oldRank = _CurrentWaterRank;
        _CurrentWaterRank = GetWaterRank();
        SetGeologistFlag(current);
        if (current == GroundType.EGT_Ocean || current == GroundType.EGT_River || current == GroundType.EGT_None)
            return;

        GroundType next;
        if (_TileGroundData.IsCombineGround)
        {
            int first = (int)GroundType.EGT_SacredForest_1 + ((int)current - (int)GroundType.EGT_SacredForest_1) / 4 * 4;
            next = (GroundType)(first + Mathf.Min(_CurrentWaterRank, 4) - 1);
        }
        else if (Tables._GroundTable.ContainsKey(_Height))
        {
            GroundType[] grounds = Tables._GroundTable[_Height].GroundOfWaterRank;
            next = grounds[Mathf.Min(_CurrentWaterRank, grounds.Length) - 1];
        }
        else
        {
            return;
        }
        if (next == current)
            return;

        TimeLineEvent change = GroundChangeEvent(Family(current), Family(next), _CurrentWaterRank > oldRank);
        if (change != TimeLineEvent.Default)
        {
            Singleton<TimeLineManager>.Instance.add(DateTime.Now, change, _AreaTag.ToString());
        }
        _TileGroundData._CurrentGroundType = next;
        SetGeologistFlag(next);
        SetDisplayGroundDirty();
    }

    static TimeLineEvent GroundChangeEvent(string from, string to, bool wetter)
    {
        if (from == to)
            return TimeLineEvent.Default;
        string family = wetter ? to : from;
        switch (family)
        {
            case "Lake": return wetter ? TimeLineEvent.LakeAppear : TimeLineEvent.LakeDisappear;
            case "Grassland":
            case "HighGrassland": return wetter ? TimeLineEvent.GrasslandGrow : TimeLineEvent.GrasslandDecline;
            case "Bush": return wetter ? TimeLineEvent.BushGrow : TimeLineEvent.BushDecline;
            case "SmallForest":
            case "Forest":
            case "Rainforest": return wetter ? TimeLineEvent.ForestGrow : TimeLineEvent.ForestDecline;
        }
        return TimeLineEvent.Default;
    }

    static void SetGeologistFlag(GroundType type)
    {
        string[] flags = { "", "Grassland", "HighGrassland", "Bush", "Forest", "SmallForest", "Rainforest", "Snow", "River", "Seaside" };
        int flag = Array.IndexOf(flags, Family(type));
        if (flag > 0)
        {
            Singleton<Player>.Instance._playerData.AchievementFlag[flag] = true;
        }
    }

    /// <summary>
    /// The ground's food for the creatures; toxic ground gives none.
    /// </summary>
    public void FoodUpdate()
    {
        int type = (int)_TileGroundData._CurrentGroundType;
        int food = Tables._GroundInfoTable.ContainsKey(type) && _TileGroundData._Toxic == 0 ? Tables._GroundInfoTable[type].Food : 0;
        if (food != _TileGroundData._Food)
        {
            _TileGroundData._Food = food;
            SetGroundFoodDirty();
        }
    }

    /// <summary>
    /// The food left after every living creature of the tile has eaten.
    /// </summary>
    public int GetRestFoodOnGround()
    {
        int rest = _TileGroundData._Food;
        foreach (MonsterData monster in GetMonsterData())
        {
            rest -= monster._MonsterTableData.Food;
        }
        return rest;
    }

    bool CanLive(MonsterTableData data)
    {
        return data.GroundCondition[(int)_TileGroundData._CurrentGroundType]
            && data.HeightLowerBound <= _Height && _Height <= data.HeightUpperBound
            && _TileGroundData._Toxic == 0;
    }

    /// <summary>
    /// A creature whose ground, height or food fails dies (when food is short, the newest first); a
    /// corpse is gone after MonsterDyingTicks.
    /// </summary>
    public void MonsterUpdate(int ticks)
    {
        List<MonsterData> monsters = _TileGroundData._monsters;
        for (int i = monsters.Count - 1; i >= 0; i--)
        {
            if (monsters[i]._IsDead)
            {
                monsters[i]._DeadTicks += ticks;
                if (monsters[i]._DeadTicks >= Define.MonsterDyingTicks)
                {
                    monsters.RemoveAt(i);
                    Singleton<MonsterViewManager>.Instance.SetMonsterViewDirty();
                }
            }
            else if (!CanLive(monsters[i]._MonsterTableData))
            {
                monsters[i].Die();
            }
        }
        for (int i = monsters.Count - 1; i >= 0 && GetRestFoodOnGround() < 0; i--)
        {
            monsters[i].Die();
        }
    }

    // Creatures

    /// <summary>
    /// The creatures that could be born here, most likely first: those whose food is less than the
    /// food left, that are not here yet, and whose height and ground fit. Nothing is born on toxic
    /// ground; an automatic search leaves out the special creatures.
    /// </summary>
    public List<int> GetMonsterBornList(bool isAutoSearch)
    {
        List<int> list = new List<int>();
        if (_TileGroundData._Toxic > 0)
            return list;
        int rest = GetRestFoodOnGround();
        foreach (KeyValuePair<int, MonsterTableData> pair in Tables._MonsterTable)
        {
            MonsterTableData data = pair.Value;
            if (isAutoSearch && data.SpecialCondition != 0)
                continue;
            if (data.Food < rest && !HasMonster(data.id) && CanLive(data))
            {
                list.Add(data.id);
            }
        }
        Dictionary<int, int> rates = new Dictionary<int, int>();
        foreach (int id in list)
        {
            rates[id] = GetMonsterBornRate(Tables._MonsterTable[id]);
        }
        list.Sort((a, b) => rates[b].CompareTo(rates[a]));
        return list;
    }

    /// <summary>
    /// The birth weight: BornRateOnGroupEffect by how many of the kind live on the island, times
    /// BornRateOnRankEffect by the food it eats (small eaters first).
    /// </summary>
    public int GetMonsterBornRate(MonsterTableData data)
    {
        List<float> group = Define.BornRateOnGroupEffect;
        List<float> rank = Define.BornRateOnRankEffect;
        int count = Singleton<Player>.Instance.GetMonsterCount(data.id);
        return (int)(group[Mathf.Min(count, group.Count - 1)] * rank[Mathf.Clamp(data.Food - 1, 0, rank.Count - 1)]);
    }

    /// <summary>
    /// A creature drawn by birth weight from the candidates, not yet added to the tile; null when
    /// nothing can be born here.
    /// </summary>
    public MonsterData MonsterBorn(bool auto = false)
    {
        List<int> candidates = GetMonsterBornList(auto);
        if (candidates.Count == 0)
            return null;
        int total = 0;
        foreach (int id in candidates)
        {
            total += GetMonsterBornRate(Tables._MonsterTable[id]);
        }
        int pick = UnityEngine.Random.Range(0, total);
        int chosen = candidates[candidates.Count - 1];
        foreach (int id in candidates)
        {
            pick -= GetMonsterBornRate(Tables._MonsterTable[id]);
            if (pick < 0)
            {
                chosen = id;
                break;
            }
        }
        MonsterData data = MonsterData.CreateWithID(chosen, this);
        data._ViewIndex = GetMonsterViewIndex(data);
        return data;
    }

    /// <summary>
    /// 0 for the default look, or n for the creature's n-th skin.
    /// </summary>
    public int GetMonsterViewIndex(MonsterData data)
    {
        return UnityEngine.Random.Range(0, data._MonsterTableData.SkinCondition.Length + 1);
    }

    /// <summary>
    /// The living creature of that kind on this tile, or null.
    /// </summary>
    public MonsterData GetMonsterData(int id)
    {
        foreach (MonsterData monster in _TileGroundData._monsters)
        {
            if (monster._MonsterID == id && !monster._IsDead)
                return monster;
        }
        return null;
    }

    /// <summary>
    /// The living creatures of this tile.
    /// </summary>
    public List<MonsterData> GetMonsterData()
    {
        return _TileGroundData._monsters.FindAll(monster => !monster._IsDead);
    }

    public bool HasMonster(int id)
    {
        return GetMonsterData(id) != null;
    }

    // Effects

    public bool HasEffect(TileGroundEffectType effect)
    {
        return _TileGroundData._Effects.ContainsKey(effect);
    }

    /// <summary>
    /// A fire burns for a while; the other effects last until removed.
    /// </summary>
    public void AddEffect(TileGroundEffectType effect, int ticks = 0)
    {
        _TileGroundData._Effects[effect] = ticks;
    }

    public void RemoveEffect(TileGroundEffectType effect)
    {
        _TileGroundData._Effects.Remove(effect);
    }

    /// <summary>
    /// The six hex neighbours that are on the map.
    /// </summary>
    public List<TileGround> GetNearGrounds()
    {
        if (_NearGrounds == null)
        {
            _NearGrounds = Singleton<Player>.Instance.GetNearTileByCoordinate(_CoorX, _CoorY);
        }
        return _NearGrounds;
    }

    // Combined grounds

    /// <summary>
    /// The combined grounds this tile can be the center of: each CombineGround row is a 5x5 window
    /// around the center (row-major, y - 2 to y + 2, x - 2 to x + 2) naming the ground each cell must
    /// be (0: not in it); a cell matches any stage of that ground.
    /// </summary>
    public List<CombineGroundData> GetCombineList()
    {
        List<CombineGroundData> result = new List<CombineGroundData>();
        foreach (KeyValuePair<int, CombineGroundTableData> pair in Tables._CombineGroundTable)
        {
            List<TileGround> tiles = new List<TileGround>() { this };
            bool fits = Joinable(this, pair.Value.grounds[12]);
            for (int i = 0; i < pair.Value.grounds.Length && fits; i++)
            {
                if (pair.Value.grounds[i] == 0 || i == 12)
                    continue;
                TileGround tile = Singleton<Player>.Instance.GetTileByCoordinate(_CoorX + i % 5 - 2, _CoorY + i / 5 - 2);
                fits = tile != null && Joinable(tile, pair.Value.grounds[i]);
                tiles.Add(tile);
            }
            if (fits)
            {
                CombineGroundData data = new CombineGroundData();
                data.CombineType = pair.Value.type;
                data.TileList = tiles;
                result.Add(data);
            }
        }
        return result;
    }

    static bool Joinable(TileGround tile, int ground)
    {
        TileGroundData data = tile._TileGroundData;
        return ground != 0 && !data.IsCombineGround && data._Effects.Count == 0
            && Family(data._CurrentGroundType) == Family((GroundType)ground);
    }

    /// <summary>
    /// The energy that raises each tile of the area to the water rank the CombineWaterRank row gives
    /// its cell, as rain would.
    /// </summary>
    public int GetCombineEnergyRequirement(List<TileGround> tiles, GroundType type)
    {
        int water = 0;
        foreach (KeyValuePair<int, CombineWaterRankData> pair in Tables._CombineWaterRankTable)
        {
            if (pair.Value.type != type)
                continue;
            foreach (TileGround tile in tiles)
            {
                int cell = (tile._CoorY - _CoorY + 2) * 5 + (tile._CoorX - _CoorX + 2);
                int rank = pair.Value.WaterRank[cell];
                if (rank > 0)
                {
                    water += Mathf.Max(0, Tables._WaterRankTable[rank].MinWater - tile._TileGroundData._Water);
                }
            }
            break;
        }
        return water * Define.EnergyConsumeRainingPerWater;
    }

    // Views

    public void SetDisplayGroundDirty()
    {
        _DisplayGroundType = _TileGroundData._CurrentGroundType;
        GroundSprite.sprite = Resources.Load<Sprite>("Ground/" + _DisplayGroundType);
    }

    public void SetGroundWaterDirty()
    {
        SetDisplayGroundDirty();
    }

    public void SetGroundFoodDirty()
    {
        SetDisplayGroundDirty();
    }

    public void PlantWave()
    {
        GroundSprite.GetComponent<Animator>().SetTrigger("Wave");
    }

    public void PlayRainAnimation()
    {
        Destroy(Instantiate(Singleton<UIManager>.Instance.RainAnimation, transform.position, Quaternion.identity), 2f);
    }

    public void PlaySunAnimation()
    {
        Destroy(Instantiate(Singleton<UIManager>.Instance.SunAnimation, transform.position, Quaternion.identity), 2f);
    }
}
