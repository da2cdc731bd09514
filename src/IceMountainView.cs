/*
 * Every three seconds, turns on one of four ice mountain objects based on the total water rank of
 * the height-0 tiles. It also notifies MonsterViewManager when the shown level changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class IceMountainView : MonoBehaviour {

    private float _timer = 0.0f;
    public GameObject IceLevel1;
    public GameObject IceLevel2;
    public GameObject IceLevel3;
    public GameObject IceLevel4;

    /// <summary>
    /// Filled on the first GetIceMountainLevel call; if no tile has height 0, the list stays empty
    /// and is scanned again on each call.
    /// </summary>
    private List<TileGround> IceLand = new List<TileGround>();

    void Start () {
        
    }
    /// <summary>
    /// Starts at 0, so the first check always reports a change, since level is at least 1.
    /// </summary>
    int lastLevel = 0;
    // Update is called once per frame
    void Update () {
        _timer += Time.deltaTime;
        if (_timer >= 3.0f)
        {
            int level = GetIceMountainLevel();
            IceLevel1.gameObject.SetActive(level == 1);
            IceLevel2.gameObject.SetActive(level == 2);
            IceLevel3.gameObject.SetActive(level == 3);
            IceLevel4.gameObject.SetActive(level == 4);
            _timer = 0.0f;
            if (lastLevel != level)
            {
                Singleton<MonsterViewManager>.Instance.SetIceMountainViewDirty();
                lastLevel = level;
            }
        }
    }

    public int GetIceMountainLevel()
    {
        if (IceLand.Count <= 0)
        {
            List<TileGround> tileGround = Singleton<Player>.Instance.GetAllTileGround();
            foreach (TileGround ground in tileGround)
            {
                if (ground._Height == 0)
                {
                    IceLand.Add(ground);
                }
            }
        }

        int waterRank = 0;
        foreach(TileGround ice in IceLand)
        {
            waterRank += ice._CurrentWaterRank;
        }

        // Integer division, then clamped to 1–4. Example: ranks 2, 2 and 2 sum to 6, giving level
        // 2; a sum of 14 gives 4; a sum of 2 gives 0, raised to 1.
        waterRank /= 3;
        
        if(waterRank < 1)
        {
            waterRank = 1;
        }
        else if(waterRank > 4)
        {
            waterRank = 4;
        }

        return waterRank;
    }
}
