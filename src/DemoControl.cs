/*
 * Debug buttons that rewrite player and tile data directly, then set the view managers' dirty
 * flags so the scene redraws. Start deactivates its own GameObject, so the panel stays hidden
 * until something enables it. Handlers reset the island, set random water levels, spawn monsters,
 * fill the bag or toggle store products. OnClickTGSDemoButton chains a full reset, a resource
 * grant and a fixed scenario layout.
 */
using System.Collections.Generic;
using UnityEngine;

public class DemoControl : MonoBehaviour
{
	void Start ()
	{
        gameObject.SetActive(false);
	}
	
	void Update ()
	{
		
	}

    public void onClickEnergy()
    {
        Singleton<Player>.Instance._playerData.Energy = 800000;
        Singleton<Player>.Instance._playerData.GameCoin = 1000;
        // The data fields are written directly, so the UI is refreshed by hand.
        Singleton<UIManager>.Instance.refreshCoin();
    }
    public void onClickZero()
    {
        List<TileGround> tiles = Singleton<Player>.Instance.GetAllTileGround();
        foreach (var tile in tiles)
        {
            // Walks from the end of the list while each monster dies. The Clear that follows
            // empties the list whatever Die left in it.
            for (int i = tile._TileGroundData._monsters.Count - 1; i > -1;i-- )
            {
                tile._TileGroundData._monsters[i].Die();
            }
            tile._TileGroundData._monsters.Clear();
            tile._TileGroundData._Effects.Clear();
            tile._TileGroundData._Water = 0;
            tile._TileGroundData._Food = 0;
            tile._TileGroundData._Toxic = 0;


            // Rebuilds the tag from the coordinates: tile (12, 7) gets 12007. Tags stay distinct
            // while y is below 1000.
            int areaTag = tile._CoorX * 1000 + tile._CoorY;
            tile._TileGroundData._AreaTag = areaTag;
            tile.SetGroundWaterDirty();
            tile.SetGroundFoodDirty();
        }
        Singleton<Player>.Instance._playerData.ItemBag.Clear();
        Singleton<Player>.Instance._EventManager._EventDataList.Clear();
        Singleton<Player>.Instance._EventManager.isEventEnable = true;
        Singleton<Player>.Instance._EventManager.ResetCountdwon();
        Singleton<EventViewManager>.Instance.isEventViewDirty = true;
        Singleton<ToxicEffectControl>.Instance.SetToxicEffectDirty();
        // Discovered illustrations go back to the earlier Appear state, undoing collection
        // progress.
        foreach (var item in Singleton<Player>.Instance.monsterIllustration)
        {
            if (item.Value.currentState == MonsterState.Discover)
            {
                item.Value.currentState = MonsterState.Appear;
            }
        }

        Singleton<Player>.Instance._playerData.Energy = 0;
        Singleton<Player>.Instance._playerData.GameCoin = 0;
        Singleton<UIManager>.Instance.refreshCoin();
    }
    public void onClickRandomGround()
    {
        List<TileGround> tiles = Singleton<Player>.Instance.GetAllTileGround();
        foreach (var ground in tiles)
        {
            // The int overload of Random.Range excludes its maximum, so water ranges from 0 to
            // 2499.
            ground._TileGroundData._Water = Random.Range(0,2500);
            ground.SetGroundWaterDirty();
        }
        Singleton<Player>.Instance._EventManager.isEventEnable = true;
        Singleton<Player>.Instance._EventManager.ResetCountdwon();
        Singleton<EventViewManager>.Instance.isEventViewDirty = true;
    }
    public void onClickBornMonster()
    {
        List<TileGround> tileGrounds = Singleton<Player>.Instance.GetAllTileGround();
        List<TileGround> shuffleTiles = GlobalDefine.ShuffleList<TileGround>(tileGrounds);
        foreach (var tile in shuffleTiles)
        {
            // Unity's bool conversion is false for destroyed objects, so destroyed tiles are
            // skipped.
            if (tile)
            {
                MonsterData newMonster = tile.MonsterBorn(true);
                if (newMonster != null)
                {
                    tile._TileGroundData._monsters.Add(newMonster);
                }
            }
        }
        Singleton<MonsterViewManager>.Instance.SetMonsterViewDirty();
    }
    public void onClickBornAllMonster()
    {
        MonsterData newMonster = null;
        TableManager tableManager = Singleton<TableManager>.Instance;
        int monsterCount = tableManager._MonsterTable.Keys.Count;
        // Monster IDs are assigned in rotation starting at 1. With 3 table entries, the shuffled
        // tiles get 1, 2, 3, 1, 2 and so on, and the index also advances past skipped tiles.
        int keyIndex = 1;

        List<TileGround> tileGrounds = Singleton<Player>.Instance.GetAllTileGround();
        List<TileGround> shuffleTiles = GlobalDefine.ShuffleList<TileGround>(tileGrounds);
        foreach (var tile in shuffleTiles)
        {
            if (tile)
            {
                Debug.Log("key: " + keyIndex);
                MonsterData md = MonsterData.CreateWithID(keyIndex, tile);
                md._ViewIndex = tile.GetMonsterViewIndex(md);
                newMonster = md;
                if (newMonster != null)
                {
                    tile._TileGroundData._monsters.Add(newMonster);
                }
            }

            if (keyIndex < monsterCount)
            {
                ++keyIndex;
            }
            else
            {
                keyIndex = 1;
            }

            
        }

        // Each entry also adds one to the Geneticist counter and rechecks that achievement, so the
        // counter grows by the number of entries.
        foreach (KeyValuePair<int, MonsterIllustrationData> ingame in Singleton<Player>.Instance.monsterIllustration)
        {
            ingame.Value.currentState = MonsterState.Discover;

            Singleton<Player>.Instance._playerData.AchievementCounter[(int)AchievementCounter.Geneticist]++;

            Singleton<Player>.Instance.achievementChecker(AchievementCounter.Geneticist);

        }
        Singleton<MonsterViewManager>.Instance.SetMonsterViewDirty();
    }

    public void OnClickAddAllItems()
    {
        foreach(var item in Singleton<TableManager>.Instance._ItemTable)
        {
            // Adds one of every item in the table.
            Singleton<ItemBagManager>.Instance.UpdateBag(item.Key,1);
        }
    }

    public void OnCLickAllEvents()
    {
        Singleton<Player>.Instance._EventManager.ResetCountdwon();
        Singleton<EventViewManager>.Instance.isEventViewDirty = true;
    }

    public void OnCLickAllSpecialProduct()
    {
        // Flips the store's flag on each press.
        Singleton<UIManager>.Instance.GetUIController<UIStore>(UITAG.Store).AllProduct = !Singleton<UIManager>.Instance.GetUIController<UIStore>(UITAG.Store).AllProduct;
    }

    public void OnClickTGSDemoButton()
    {
        // Order matters: onClickZero sets energy and coins to 0, and onClickEnergy then restores
        // them. The other order would leave both at 0.
        onClickZero();
        onClickEnergy();
        initDemoData();
    }

    private void initDemoData()
    {
        List<TileGround> tileGrounds = Singleton<Player>.Instance.GetAllTileGround();
        foreach (var tile in tileGrounds)
        {
            // distance is 9 minus the tile distance from (17, 3). Tiles 9 or more away get 0 and
            // keep the water left by the reset.
            int distance = 9 - Singleton<GlobalDefine>.Instance.DistanceOfTile(tile._CoorX, tile._CoorY, 17, 3); ;
            if (distance <= 0)
            {
                distance = 0;
            }
            else
            {
                // Random.Range(0, 5) gives 0 to 4, so water is one of 0, 50, 100, 150 or 200.
                tile._TileGroundData._Water = Random.Range(0, 5) * 50;

            }

            // This applies to tiles within 3 of (17, 3): a tile distance of 2 gives 7, so its
            // water ends up between 400 and 600.
            if (distance > 5)
            {
                tile._TileGroundData._Water += 400;
            }
            tile.SetGroundWaterDirty();
        }
        // Fixed tiles then receive set water levels and one monster each, overriding the random
        // values.
        TileGround t15_5 = Singleton<Player>.Instance.GetTileByCoordinate(15, 5);
        t15_5._TileGroundData._Water = 1000;
        t15_5.SetGroundWaterDirty();
        MonsterData md = MonsterData.CreateWithID(59, t15_5);
        t15_5._TileGroundData._monsters.Add(md);

        TileGround t16_9 = Singleton<Player>.Instance.GetTileByCoordinate(16, 9);
        t16_9._TileGroundData._Water = 1000;
        // The neighbours of (16, 9) are flooded too, each marked dirty on its own.
        foreach(var tile in t16_9.GetNearGrounds())
        {
            tile._TileGroundData._Water = 1000;
            tile.SetGroundWaterDirty();
        }
        t16_9.SetGroundWaterDirty();
        md = MonsterData.CreateWithID(23, t16_9);
        t16_9._TileGroundData._monsters.Add(md);

        TileGround t13_3 = Singleton<Player>.Instance.GetTileByCoordinate(13, 3);
        t13_3._TileGroundData._Water = 1000;
        t13_3.SetGroundWaterDirty();
        md = MonsterData.CreateWithID(61, t13_3);
        t13_3._TileGroundData._monsters.Add(md);

        TileGround t13_6 = Singleton<Player>.Instance.GetTileByCoordinate(13, 6);
        t13_6._TileGroundData._Water = 50;
        t13_6.SetGroundWaterDirty();
        md = MonsterData.CreateWithID(38, t13_6);
        t13_6._TileGroundData._monsters.Add(md);

        TileGround t11_4 = Singleton<Player>.Instance.GetTileByCoordinate(11, 4);
        t11_4._TileGroundData._Water = 200;
        t11_4.SetGroundWaterDirty();
        md = MonsterData.CreateWithID(1, t11_4);
        t11_4._TileGroundData._monsters.Add(md);

        Singleton<MonsterViewManager>.Instance.SetMonsterViewDirty();
    }
}
