using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Access point for energy, per-tile values by x and y, and the monster and ground tables.
/// </summary>
public class ParameterFacade : Singleton<ParameterFacade> {

    void Start () {
        
	}
	
	void Update () {
	
	}

    public int GetEnergy() { return 0; }
    public void SetEnergy(int Energy){}
    public bool IsTileValid(int x, int y) { return false; }
    /// <summary>
    /// This returns null, so callers must check before iterating.
    /// </summary>
    public Dictionary<int, List<int> > GetAllValidCoordinates() { return null; }
    public bool IsTileReachTopState(int x, int y) { return false; }
    public int GetTileWater(int x, int y) { return 0; }
    public void SetTileWater(int x, int y, int water) { }
    public int GetTileHeight(int x, int y) { return 0; }
    public void SetTileHeight(int x, int y, int Height) { }
    public int GetTileFood(int x, int y) { return 0; }
    public void SetTileFood(int x, int y, int Food) { }
    public GroundType GetTileGroundType(int x, int y) { return GroundType.EGT_None; }
    /// <summary>
    /// Every coordinate reports ERROR_CODE.UNKNOW from this method.
    /// </summary>
    public ERROR_CODE RainByCoordinate(int x, int y) { return ERROR_CODE.UNKNOW; }

    public void SetGameUpdatePause(bool pause) { }
    public void GameUpdate(int Ticks) { }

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
