/*
 * Runs an automatic rain loop on a hex tile map while isAutoSimulate is set. Every 1.5 seconds
 * Update calls GameUpdate. GameUpdate keeps calling ParameterFacade.RainByCoordinate while energy
 * exceeds the selected recipe's water cost and each rain succeeds. The strategy, chosen by
 * CheckRecipe from the recipe's model_type, decides which tiles receive rain. It moves a focus
 * tile with RandomNextCoordinate, which walks neighbours through GetLinkedCoordinate.
 * SimulationProperty and RecipeItem hold the recipe list; selected_recipe must index an existing
 * recipe before CheckRecipe runs or a tick reaches the energy check.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SimulationManager : Singleton<SimulationManager>
{
    /// <summary>
    /// Set from SimulationUIEvents. While false, Update returns at once and the tick timer does not
    /// advance.
    /// </summary>
    public bool isAutoSimulate;
    public TextAsset recipefile;
    public SimulationProperty simprop;

    /// <summary>
    /// Holds AllRandom, the first enum value, until CheckRecipe assigns another.
    /// </summary>
    private Strategy selectedStrategy;

    /// <summary>
    /// The six neighbours of a hex tile; GetLinkedCoordinate turns each into an offset that depends
    /// on column parity.
    /// </summary>
    private enum Direction
    {
        Up,
        Down,
        LeftUp,
        LeftDown,
        RightUp,
        RightDown
    }

    private enum Strategy {
        AllRandom,
        NearbyToTop,
        AroundToTop,
        NearbyToUpgrade
    }

    /// <summary>
    /// -1 means no focus yet; Start replaces both values with a valid tile.
    /// </summary>
    private int focusX = -1;
    private int focusY = -1;

    private float _GameUpdateTimer;
    private const float SecondPerTick = 1.5f;

    void Start()
    {
        // The focus starts on a valid tile, so the first rain lands on the island.
        var startTile = RandomNextCoordinate(focusX, focusY);
        focusX = startTile[0];
        focusY = startTile[1];
    }

    // Update is called once per frame
    void Update()
    {
        if (!isAutoSimulate)
            return;
        _GameUpdateTimer += Time.deltaTime;
        if (_GameUpdateTimer >= SecondPerTick)
        {
            // Subtracting keeps the leftover time. A timer of 1.4 plus a 0.2 frame gives 1.6, one
            // tick runs, and 0.1 carries over. At most one tick runs per frame.
            _GameUpdateTimer -= SecondPerTick;
            GameUpdate(selectedStrategy);
        }
    }

    private void GameUpdate(Strategy strategy)
    {
        switch (selectedStrategy)
        {
            case (Strategy.NearbyToTop):
                // Rain falls repeatedly on one focus tile. The focus moves to a random neighbour
                // only once that tile reports its top state, so tiles are finished one at a time.
                while (IsEnergeEnough())
                {
                    if (Singleton<ParameterFacade>.Instance.IsTileReachTopState(focusX, focusY))
                    {
       
                        var nextTile = RandomNextCoordinate(focusX, focusY);
                        focusX = nextTile[0];
                        focusY = nextTile[1];
                    }
                    // A refused rain ends this tick's loop; the next tick tries again.
                    if (Singleton<ParameterFacade>.Instance.RainByCoordinate(focusX, focusY) != ERROR_CODE.SUCCESS)
                        break;
                }
                break;

            case (Strategy.AroundToTop):
                // The focus moves only when it has reached top state. Rain then wanders from it,
                // stepping to a random neighbour after each successful rain, while the focus
                // itself stays put for the next tick.
                int worktileX = -1, worktileY = -1;
                if (!Singleton<ParameterFacade>.Instance.IsTileReachTopState(focusX, focusY)) {
                    worktileX = focusX;
                    worktileY = focusY;
                }
                else
                {
                    var nextTile = RandomNextCoordinate(focusX, focusY);
                    focusX = nextTile[0];
                    focusY = nextTile[1];
                    worktileX = focusX;
                    worktileY = focusY;
                }

         
                while (IsEnergeEnough())
                {
 
                    if (Singleton<ParameterFacade>.Instance.RainByCoordinate(worktileX, worktileY) != ERROR_CODE.SUCCESS)
                        break;
                    var worktile = RandomNextCoordinate(worktileX, worktileY);
                    worktileX = worktile[0];
                    worktileY = worktile[1];
                }
                break;

            // Every strategy without its own case, AllRandom and NearbyToUpgrade included, lands
            // here. It rains on the focus, then jumps to a random valid tile. The jump happens
            // even after a failed rain, so the next tick tries a different tile.
            default :
                while (IsEnergeEnough())
                {
                    bool rained = Singleton<ParameterFacade>.Instance.RainByCoordinate(focusX, focusY) == ERROR_CODE.SUCCESS;
                    do {
                        // The int overload of Range excludes its upper bound, giving columns 0 to
                        // 16 and rows 0 to 10. Tiles are redrawn until IsTileValid accepts one.
                        focusX = UnityEngine.Random.Range(0, 17);
                        focusY = UnityEngine.Random.Range(0, 11);
                    } while (!Singleton<ParameterFacade>.Instance.IsTileValid(focusX, focusY));
                    if (!rained)
                        break;
                }
                break;
        }
    }

    private bool IsEnergeEnough()
    {
        // The comparison is strict: energy 10 with a water cost of 10 already stops the loop.
        return Singleton<Player>.Instance._playerData.Energy > simprop.recipe[simprop.selected_recipe].energy_cost_water;
    }



    /// <summary>
    /// A neighbour on the island in a random direction; from a tile off the island, or one with no
    /// neighbour on it, a random tile drawn as the default strategy draws one.
    /// </summary>
    private List<int> RandomNextCoordinate(int curX, int curY)
    {
        var facade = Singleton<ParameterFacade>.Instance;
        if (facade.IsTileValid(curX, curY))
        {
            // Shuffling the six directions makes the first valid neighbour found a random one, not
            // always the Up tile.
            foreach (Direction dir in GlobalDefine.ShuffleList(new List<Direction>((Direction[])Enum.GetValues(typeof(Direction)))))
            {
                var next = GetLinkedCoordinate(curX, curY, dir);
                if (facade.IsTileValid(next[0], next[1]))
                    return next;
            }
        }
        int x, y;
        do {
            x = UnityEngine.Random.Range(0, 17);
            y = UnityEngine.Random.Range(0, 11);
        } while (!facade.IsTileValid(x, y));
        return new List<int> { x, y };
    }

    public void CheckRecipe()
    {
        // The recipe's model_type must equal a Strategy name exactly; any other text selects
        // AllRandom.
        switch (simprop.recipe[simprop.selected_recipe].model_type)
        {
            case ("NearbyToTop"):
                selectedStrategy = Strategy.NearbyToTop;
                break;

            case ("AroundToTop"):
                selectedStrategy = Strategy.AroundToTop;
                break;

            case ("NearbyToUpgrade"):
                selectedStrategy = Strategy.NearbyToUpgrade;
                break;

            default:
                selectedStrategy = Strategy.AllRandom;
                break;
        }

    }

    /// <summary>
    /// For even x, the upper-left and upper-right neighbours share row y and the lower ones are at
    /// y-1. For odd x, the upper ones are at y+1 and the lower ones share row y. From (4,5), LeftUp
    /// gives (3,5); from (3,5) it gives (2,6). Results may lie off the map, so callers check
    /// IsTileValid.
    /// </summary>
    private List<int> GetLinkedCoordinate(int x, int y, Direction dir) 
    {
        switch (dir) {
            case (Direction.Up): 
                return new List<int>(new int[] { x, y + 1 } );
            case (Direction.Down):
                return new List<int>(new int[] { x, y - 1 });
            case (Direction.LeftUp):
                {
                    if (x % 2 == 0)
                    {
                        return new List<int>(new int[] { x - 1, y });

                    }
                    else
                    {
                        return new List<int>(new int[] { x - 1, y + 1 });
                    }
                }
            case (Direction.LeftDown):
                {
                    if (x % 2 == 0)
                    {
                        return new List<int>(new int[] { x - 1, y - 1 });
                    }
                    else
                    {
                        return new List<int>(new int[] { x - 1, y });
                    }
                }
            case (Direction.RightUp):
                {
                    if (x % 2 == 0)
                    {
                        return new List<int>(new int[] { x + 1, y });
                    }
                    else
                    {
                        return new List<int>(new int[] { x + 1, y + 1 });
                    }
                }
            case (Direction.RightDown):
                {
                    if (x % 2 == 0)
                    {
                        return new List<int>(new int[] { x + 1, y - 1 });
                    }
                    else
                    {
                        return new List<int>(new int[] { x + 1, y });
                    }
                }
            default:
                // Not reached for any of the six Direction values.
                return null;
        }
    }

}


/// <summary>
/// Serializable so Unity can show and store the recipe list as a field of SimulationManager.
/// </summary>
[Serializable]
public class SimulationProperty {
    /// <summary>
    /// Index into recipe. It is set from the dropdown in SimulationUIEvents and read by
    /// IsEnergeEnough and CheckRecipe.
    /// </summary>
    public int selected_recipe;
    public List<RecipeItem> recipe;
}

[Serializable]
public class RecipeItem {
    public int rid;
    public string model_type;
    /// <summary>
    /// Shown as this recipe's option text in the strategy dropdown.
    /// </summary>
    public string memo;
    public int energy_bound;
    public int energy_inc_auto;
    public int energy_inc_windmill;
    /// <summary>
    /// Compared with the player's energy by IsEnergeEnough before each rain.
    /// </summary>
    public int energy_cost_water;
    public int water_inc_skill_water ;
    /// <summary>
    /// This and the three desert and river values around it are copied into GlobalDefine when the
    /// recipe is selected.
    /// </summary>
    public int water_inc_const_river;
    public float water_inc_rate_river;
    public int water_dec_const_desert;
    public float water_dec_rate_desert;
}
