using UnityEngine;

/// <summary>
/// Tells whether a special creature (SpecialCondition) lives on a tile, which the cloud hints at.
/// </summary>
public class SpecialMonsterHintManager : Singleton<SpecialMonsterHintManager>
{
    public bool IsSpecialMonsterViewExistOnTile(TileGround tile)
    {
        foreach (MonsterData data in tile.GetMonsterData())
        {
            if (data._MonsterTableData.SpecialCondition != 0 && Singleton<MonsterViewManager>.Instance.GetMonsterViewByMonsterData(data) != null)
                return true;
        }
        return false;
    }
}
