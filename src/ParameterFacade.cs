/*
 * Gives one entry point over the player singleton for querying tiles, making rain and advancing
 * game time. Only the tile-validity check, the top-water-rank check, RainByCoordinate and
 * GameUpdate reach Player. The other getters return 0, null or EGT_None, and the other setters do
 * nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParameterFacade : Singleton<ParameterFacade> {

    void Start () {
        
	}
	
	void Update () {
	
	}

    public int GetEnergy() { return 0; }
    public void SetEnergy(int Energy){}
    public bool IsTileValid(int x, int y) { return Singleton<Player>.Instance.GetTileByCoordinate(x, y) != null; }
    public Dictionary<int, List<int> > GetAllValidCoordinates() { return null; }
    /// <summary>
    /// Validity is checked first, so a missing tile yields false instead of calling IsTopWaterRank
    /// on null; the tile is looked up twice.
    /// </summary>
    public bool IsTileReachTopState(int x, int y) { return IsTileValid(x, y) && Singleton<Player>.Instance.GetTileByCoordinate(x, y).IsTopWaterRank(); }
    public int GetTileWater(int x, int y) { return 0; }
    public void SetTileWater(int x, int y, int water) { }
    public int GetTileHeight(int x, int y) { return 0; }
    public void SetTileHeight(int x, int y, int Height) { }
    public int GetTileFood(int x, int y) { return 0; }
    public void SetTileFood(int x, int y, int Food) { }
    public GroundType GetTileGroundType(int x, int y) { return GroundType.EGT_None; }
    public ERROR_CODE RainByCoordinate(int x, int y) { return Singleton<Player>.Instance.RainByCoordinate(x, y); }

    public void SetGameUpdatePause(bool pause) { }
    // The player's time loop runs the ticks as one game update at its next frame.
    public void GameUpdate(int Ticks) { Singleton<Player>.Instance._playerData.GameUpdateTimer += Ticks * Singleton<GlobalDefine>.Instance.SecondPerTick; }

    public void SetMonsterTable(int ID, MonsterTableData data) { 
    }
    public void SetGroundTableTable(int ID, GroundTableData data) { 
    }
    public void SetGroundInfoTable(int ID, GroundInfoTableData data) { 

    }
    public MonsterTableData GetMonsterTable(int ID) { return null; }
    public GroundTableData GetGroundTableTable(int ID) { return null; }
    public GroundInfoTableData GetGroundInfoTable(int ID) { return null; }

}
