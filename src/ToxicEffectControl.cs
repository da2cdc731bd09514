/*
 * Keeps one poison cloud for each tile whose toxic value is above zero. The clouds are matched to
 * the tiles only in the first Update after SetToxicEffectDirty is called.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the poison cloud over every toxic tile, rebuilt when marked dirty.
/// </summary>
public class ToxicEffectControl : Singleton<ToxicEffectControl>
{
    public GameObject ToxicEffectPrefab;

    private Dictionary<TileGround, GameObject> _Effects = new Dictionary<TileGround, GameObject>();
    /// <summary>
    /// Starts true so the first Update builds the clouds for the loaded island.
    /// </summary>
    private bool _Dirty = true;

    public void SetToxicEffectDirty()
    {
        _Dirty = true;
    }

    void Update()
    {
        if (!_Dirty)
            return;
        _Dirty = false;
        foreach (TileGround tile in Singleton<Player>.Instance.GetAllTileGround())
        {
            bool toxic = tile._TileGroundData._Toxic > 0;
            // A tile that stays toxic keeps its existing cloud; a tile whose toxic is zero or
            // below loses its cloud.
            if (toxic && !_Effects.ContainsKey(tile))
            {
                _Effects[tile] = Instantiate(ToxicEffectPrefab, tile.transform.position, Quaternion.identity, transform);
            }
            else if (!toxic && _Effects.ContainsKey(tile))
            {
                Destroy(_Effects[tile]);
                _Effects.Remove(tile);
            }
        }
    }
}
