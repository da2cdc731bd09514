/*
 * Marking the views dirty only sets a flag; the rebuild runs in the next Update, so several marks
 * in one frame cost one rebuild. The rebuild compares the dictionary with
 * Player.GetAllMonsterData. It destroys the views of creatures no longer listed and gives each
 * listed creature without a view a new one, placed on its tile and set to the current touch state.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps a MonsterView for every living creature of the island, rebuilt when marked dirty; the views'
/// touch colliders follow SetMonsterTouchColliderEnable.
/// </summary>
public class MonsterViewManager : Singleton<MonsterViewManager>
{
    private Dictionary<MonsterData, MonsterView> _Views = new Dictionary<MonsterData, MonsterView>();
    /// <summary>
    /// This starts true, so the first Update builds every view.
    /// </summary>
    private bool _Dirty = true;
    /// <summary>
    /// The touch state is remembered so that views created later get the same collider state.
    /// </summary>
    private bool _TouchEnable = true;

    void Update()
    {
        if (_Dirty)
        {
            // The flag is cleared before the rebuild, so a mark set during the rebuild causes
            // another rebuild next frame.
            _Dirty = false;
            UpdateViews();
        }
    }

    void UpdateViews()
    {
        List<MonsterData> living = Singleton<Player>.Instance.GetAllMonsterData();
        // The loop runs over a copy of the keys because entries are removed inside it.
        foreach (MonsterData data in new List<MonsterData>(_Views.Keys))
        {
            if (!living.Contains(data))
            {
                Destroy(_Views[data].gameObject);
                _Views.Remove(data);
            }
        }
        foreach (MonsterData data in living)
        {
            if (!_Views.ContainsKey(data))
            {
                CreateView(data);
            }
        }
    }

    MonsterView CreateView(MonsterData data)
    {
        TileGround tile = data._Parent;
        GameObject go = new GameObject("Monster" + data._MonsterID);
        go.transform.SetParent(transform);
        int index = tile._TileGroundData._monsters.IndexOf(data);
        // Worked example: index 4 gives column 4 % 3 - 1 = 0 and row 4 / 3 = 1, so the offset is
        // (0, 0.3, -1). Three creatures fit in a row, centered on the tile, with rows stacked
        // upward.
        go.transform.position = tile.transform.position + new Vector3(0.3f * (index % 3 - 1), 0.3f * (index / 3), -1);
        // Path example: id 7 with view index 2 loads Monster/Monster_007_2.
        go.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(string.Format("Monster/Monster_{0:000}_{1}", data._MonsterID, data._ViewIndex));
        MonsterView view = go.AddComponent<MonsterView>();
        view._monsterData = data;
        BoxCollider2D touch = go.AddComponent<BoxCollider2D>();
        touch.size = new Vector2(0.5f, 0.5f);
        touch.enabled = _TouchEnable;
        go.AddComponent<AnimalReaction>();
        _Views[data] = view;
        return view;
    }

    public void SetMonsterViewDirty()
    {
        _Dirty = true;
    }

    public void SetIceMountainViewDirty()
    {
        _Dirty = true;
    }

    public void SetMonsterTouchColliderEnable(bool isEnable)
    {
        _TouchEnable = isEnable;
        foreach (MonsterView view in _Views.Values)
        {
            view._TouchCollider.enabled = isEnable;
        }
    }

    /// <summary>
    /// The creature's view, or null when it has none (yet).
    /// </summary>
    public MonsterView GetMonsterViewByMonsterData(MonsterData data)
    {
        MonsterView view;
        return _Views.TryGetValue(data, out view) ? view : null;
    }

    /// <summary>
    /// The answered creature appears at once, with a happy look.
    /// </summary>
    public void CreateSearchResultViewByData(MonsterData data)
    {
        // An existing view is reused; otherwise one is built now instead of at the next rebuild.
        // That rebuild keeps it while Player lists the creature.
        MonsterView view = GetMonsterViewByMonsterData(data) ?? CreateView(data);
        view.GetComponent<AnimalReaction>().ShowEmotion(EmotionType.Happy);
        Singleton<UIManager>.Instance.playShineEffect();
    }

    /// <summary>
    /// The eye button: every creature of the tile shows its mark.
    /// </summary>
    public void ShowAllViewInTile(TileGround tile)
    {
        SetMarks(tile, true);
    }

    public void RemoveAllViewInTile(TileGround tile)
    {
        SetMarks(tile, false);
    }

    void SetMarks(TileGround tile, bool shown)
    {
        foreach (MonsterData data in tile.GetMonsterData())
        {
            MonsterView view = GetMonsterViewByMonsterData(data);
            if (view != null)
            {
                view.Mark.SetActive(shown);
            }
        }
    }
}
