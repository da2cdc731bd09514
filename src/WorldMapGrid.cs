/*
 * Keeps one overlay sprite per map tile and animates them. Start creates a hidden overlay at each
 * tile from Player, keyed by column * 1000 + row, and SetGridSelected and CleanGridSelected swap
 * sprite and tint for highlighting. DisplayVisibleGrid and DisplayAreaGrid set a target state.
 * Update then runs a two-second ring that fades overlays in or out, spreading outward from a
 * centre coordinate, after which it pins alpha or hides every overlay. The fields _Visible,
 * _DisplayTimer, _StayTimer and _isShowArea carry state between these calls and Update, and
 * visible time is logged when a display call replaces a visible grid.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WorldMapGrid : MonoBehaviour {
    public GameObject _GridPrefab;
    /// <summary>
    /// The key is column * 1000 + row, and Update splits it back with / 1000 and % 1000. Example:
    /// tile (12, 7) is key 12007. The split holds only for rows 0 to 999.
    /// </summary>
    public Dictionary<int, SpriteRenderer> _Grids = new Dictionary<int, SpriteRenderer>();

    /// <summary>
    /// _Visible is the target state, not whether overlays are active. _DisplayTimer runs from 0 to
    /// 2 seconds for the ring, _StayTimer counts visible seconds for the log, and _isShowArea stops
    /// Update from forcing alpha to 1 after an area display.
    /// </summary>
    private bool _Visible;
    private float _DisplayTimer;
    private float _StayTimer;
    private bool _isShowArea;

    private Vector2 _TargetPosition = new Vector2();
	// Use this for initialization
	void Start () {
        foreach ( var tile in Singleton<Player>.Instance.GetAllTileGround()){
            Vector3 position = new Vector3(tile.gameObject.transform.position.x, tile.gameObject.transform.position.y, 0.0f);
            GameObject grid = Instantiate(_GridPrefab,position, transform.rotation, transform);
            // Tile coordinates must be unique, since Dictionary.Add throws on a repeated key.
            _Grids.Add(tile._CoorX * 1000 + tile._CoorY, grid.GetComponent<SpriteRenderer>());
            grid.SetActive(false);
        }



    }

    /// <summary>
    /// The tag must be a key built as column * 1000 + row; unknown tags return silently. Selecting
    /// swaps to tileGrid2 with a blue tint. Deselecting restores tileGrid1, tinted green for top
    /// water rank tiles and white otherwise. Both set alpha to 1, overriding whatever the ring
    /// left.
    /// </summary>
    public void SetGridSelected(int tag, bool selected)
    {
        if (!_Grids.ContainsKey(tag))
            return;
        if (selected)
        {
            _Grids[tag].GetComponent<SpriteRenderer>().sprite = Singleton<UIManager>.Instance.tileGrid2;
            _Grids[tag].color = new Color(0.75f, 0.75f, 1f, 1f);
        }
        else
        {
            _Grids[tag].GetComponent<SpriteRenderer>().sprite = Singleton<UIManager>.Instance.tileGrid1;
            if (Singleton<Player>.Instance.GetTileByTag(tag).IsTopWaterRank())
            {
                _Grids[tag].color = new Color(0.8f, 0.9f, 0.8f, 1.0f);
            }
            else
            {
                _Grids[tag].color = new Color(1f , 1f, 1f, 1f);
            }
        }
    }

    /// <summary>
    /// Deselects every overlay, which sets each one's alpha to 1 even while it is hidden.
    /// </summary>
    public void CleanGridSelected()
    {
        foreach (KeyValuePair<int, SpriteRenderer> item in _Grids)
        {
            SetGridSelected(item.Key, false);
        }
    }

    /// <summary>
    /// A call with the current state returns at once, so the centre and timers are not reset.
    /// Leaving the visible state logs _StayTimer as a timing event, and becoming visible zeroes it.
    /// Either way the ring restarts from (x, y).
    /// </summary>
    public void DisplayVisibleGrid(int x, int y, bool visible)
    {
        if (_Visible == visible)
        {
            return;
        }

        if (_Visible)
        {
            Singleton<AnalyticsManager>.Instance.LogTimingEvent(AnalyticsEventCategory.Map.ToString(), (long)_StayTimer, "UseRain", string.Empty);
        }
        else
        {
            _StayTimer = 0;
        }
        _isShowArea = false;
        _TargetPosition = new Vector2(x, y);
        _Visible = visible;
        _DisplayTimer = 0;

        // Overlays start transparent and active so the ring can fade them in. Outside meteor mode,
        // Hotel and Reserve tiles are skipped and keep their prior state.
        if (visible == true)
        {
            foreach (KeyValuePair<int, SpriteRenderer> item in _Grids)
            {
                TileGround currTile = Singleton<Player>.Instance.GetTileByTag(item.Key);

                if (Singleton<GameController>.Instance.CurrentControlState!=ControlState.ECS_ControlMeteor)
                {
                    if (currTile.HasEffect(TileGroundEffectType.Hotel) ||
                        currTile.HasEffect(TileGroundEffectType.Reserve))
                    {
                        continue;
                    }
                }
                if (currTile.IsTopWaterRank())
                {
                    item.Value.color = new Color(0.8f, 0.9f, 0.8f, 0.0f);
                }
                else
                {
                    item.Value.color = new Color(1, 1, 1, 0);
                }
                item.Value.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Shows only the tiles of Area at once. _DisplayTimer starts at 2, so Update runs no ring, and
    /// _isShowArea keeps Update from forcing every alpha to 1. Unlike DisplayVisibleGrid, it has no
    /// early return and always resets _StayTimer.
    /// </summary>
    public void DisplayAreaGrid(int x, int y, CombineGroundData Area)
    {
        if (_Visible)
        {
            Singleton<AnalyticsManager>.Instance.LogTimingEvent(AnalyticsEventCategory.Map.ToString(), (long)_StayTimer, "UseRain", string.Empty);
        }
        _StayTimer = 0;
        _isShowArea = true;
        _TargetPosition = new Vector2(x, y);
        _Visible = true;
        _DisplayTimer = 2f;

        foreach (KeyValuePair<int, SpriteRenderer> item in _Grids)
        {
            TileGround currTile = Singleton<Player>.Instance.GetTileByTag(item.Key);

            if (Singleton<GameController>.Instance.CurrentControlState != ControlState.ECS_ControlMeteor)
            {
                if (currTile.HasEffect(TileGroundEffectType.Hotel) ||
                    currTile.HasEffect(TileGroundEffectType.Reserve))
                {
                    continue;
                }
            }
            // Area tiles get an opaque violet tint, and the loop breaks on a match. When
            // Area.TileList has entries, each miss before a match sets the tile transparent, so
            // non-area tiles end transparent.
            for(int i=0;i<Area.TileList.Count;i++)
            {
                if (currTile == Area.TileList[i])
                {
                    item.Value.color = new Color(0.55f,0.55f,0.80f,1.0f);
                    break;
                }
                else
                {
                    item.Value.color = new Color(1, 1, 1, 0);
                }
            }
          
            item.Value.gameObject.SetActive(true);

        }
    }
	
	// Update is called once per frame
	void Update () {
		// When hidden, tiles in the ring lose alpha during the first 2 seconds; after that, every
		// overlay is deactivated and made transparent each frame. When visible, _StayTimer grows
		// and tiles in the ring gain alpha; after 2 seconds alpha is pinned to 1 unless an area is
		// shown.
		if (_Visible == false)
        {
            if (_DisplayTimer < 2f)
            {
                _DisplayTimer += Time.deltaTime;
                foreach (KeyValuePair<int, SpriteRenderer> item in _Grids)
                {
                    int coorX = item.Key / 1000;
                    int coorY = item.Key % 1000;
                    int distance = Singleton<GlobalDefine>.Instance.DistanceOfTile((int)_TargetPosition.x, (int)_TargetPosition.y, coorX, coorY);
                    // The ring covers distances strictly between 5t - 2 and 5t and moves 5 tiles
                    // per second. Each tile spends about 0.4 s inside it, changing alpha at 5 per
                    // second, which is enough to go fully between 0 and 1. Example: at t = 1.0,
                    // distance 4 fades but 5 does not yet, and distance 10 is never reached before
                    // t = 2.
                    if (_DisplayTimer * 5 > distance && _DisplayTimer * 5 - 2 < distance)
                    {
                        float colorOffset = 5.0f * Time.deltaTime;
                        float newColor = item.Value.color.a - colorOffset;
                        if (newColor < 0.0f)
                        {
                            newColor = 0f;
                        }
                        var tmp = item.Value.color;
                        tmp.a = newColor;
                        item.Value.color = tmp;
                    }
                }
            }
            else
            {
                // This runs every hidden frame after the ring, so overlays stay inactive until a
                // display call activates them again.
                foreach (KeyValuePair<int, SpriteRenderer> item in _Grids)
                {
                    item.Value.gameObject.SetActive(false);
                    
                    var tmp = item.Value.color;
                    tmp.a = 0f;
                    item.Value.color = tmp;
                }
            }
            
        }
        else
        {
            // _StayTimer counts every visible frame, including area displays, for the timing log.
            _StayTimer += Time.deltaTime;
            if (_DisplayTimer < 2f)
            {
                
                _DisplayTimer += Time.deltaTime;
                foreach (KeyValuePair<int, SpriteRenderer> item in _Grids)
                {
                    int coorX = item.Key / 1000;
                    int coorY = item.Key % 1000;
                    int distance = Singleton<GlobalDefine>.Instance.DistanceOfTile((int)_TargetPosition.x, (int)_TargetPosition.y, coorX, coorY);
                    // This is the same ring as in the hidden branch, with alpha rising and clamped
                    // at 1.
                    if (_DisplayTimer * 5 > distance && _DisplayTimer * 5 - 2 < distance)
                    {
                        float colorOffset = 5.0f * Time.deltaTime;
                        float newColor = item.Value.color.a + colorOffset;
                        if (newColor > 1.0f)
                        {
                            newColor = 1.0f;
                        }
                        var tmp = item.Value.color;
                        tmp.a = newColor;
                        item.Value.color = tmp;
                    }
                }
            }
            else if (_isShowArea == false)
            {
                // After the ring every overlay is pinned opaque, which also fills tiles the ring
                // never reached.
                foreach (KeyValuePair<int, SpriteRenderer> item in _Grids)
                {
                    var tmp = item.Value.color;
                    tmp.a = 1f;
                    item.Value.color = tmp;
                }
            }
        }
	}

    /// <summary>
    /// Starts a coroutine that switches every overlay's sprite every 0.5 seconds, six times to
    /// tileGrid2 and six to tileGrid1 over 6 seconds, ending on tileGrid1. Color and active state
    /// are not changed.
    /// </summary>
    public void GridShining()
    {
        StartCoroutine(Shining());
    }


    IEnumerator Shining()
    {
        yield return new WaitForSeconds(0.5f);
        foreach(KeyValuePair<int, SpriteRenderer> item in _Grids)
        {
            item.Value.sprite = Singleton<UIManager>.Instance.tileGrid2;
        }
        yield return new WaitForSeconds(0.5f);
        foreach (KeyValuePair<int, SpriteRenderer> item in _Grids)
        {
            item.Value.sprite = Singleton<UIManager>.Instance.tileGrid1;
        }
        yield return new WaitForSeconds(0.5f);
        foreach (KeyValuePair<int, SpriteRenderer> item in _Grids)
        {
            item.Value.sprite = Singleton<UIManager>.Instance.tileGrid2;
        }
        yield return new WaitForSeconds(0.5f);
        foreach (KeyValuePair<int, SpriteRenderer> item in _Grids)
        {
            item.Value.sprite = Singleton<UIManager>.Instance.tileGrid1;
        }
        yield return new WaitForSeconds(0.5f);
        foreach (KeyValuePair<int, SpriteRenderer> item in _Grids)
        {
            item.Value.sprite = Singleton<UIManager>.Instance.tileGrid2;
        }
        yield return new WaitForSeconds(0.5f);
        foreach (KeyValuePair<int, SpriteRenderer> item in _Grids)
        {
            item.Value.sprite = Singleton<UIManager>.Instance.tileGrid1;
        }
        yield return new WaitForSeconds(0.5f);
        foreach (KeyValuePair<int, SpriteRenderer> item in _Grids)
        {
            item.Value.sprite = Singleton<UIManager>.Instance.tileGrid2;
        }
        yield return new WaitForSeconds(0.5f);
        foreach (KeyValuePair<int, SpriteRenderer> item in _Grids)
        {
            item.Value.sprite = Singleton<UIManager>.Instance.tileGrid1;
        }
        yield return new WaitForSeconds(0.5f);
        foreach (KeyValuePair<int, SpriteRenderer> item in _Grids)
        {
            item.Value.sprite = Singleton<UIManager>.Instance.tileGrid2;
        }
        yield return new WaitForSeconds(0.5f);
        foreach (KeyValuePair<int, SpriteRenderer> item in _Grids)
        {
            item.Value.sprite = Singleton<UIManager>.Instance.tileGrid1;
        }
        yield return new WaitForSeconds(0.5f);
        foreach (KeyValuePair<int, SpriteRenderer> item in _Grids)
        {
            item.Value.sprite = Singleton<UIManager>.Instance.tileGrid2;
        }
        yield return new WaitForSeconds(0.5f);
        foreach (KeyValuePair<int, SpriteRenderer> item in _Grids)
        {
            item.Value.sprite = Singleton<UIManager>.Instance.tileGrid1;
        }

    }
}
