/*
 * Reacts to a tap on a creature according to the control state. Poison and the DNA store each
 * spend one item from the bag before they act. Both then close the tool through EndTool, which
 * redraws the visible grid, shows the home screen and sets the control state back to ECS_None.
 * Taps outside gameplay, or on a dead creature, do nothing.
 */
using UnityEngine;

/// <summary>
/// A creature on the map. A tap on it uses the armed item on it: poison kills it and poisons its
/// tile, the DNA store keeps its DNA as a card; otherwise it shows how it feels.
/// </summary>
public class MonsterView : MonoBehaviour
{
    public MonsterData _monsterData;

    public BoxCollider2D _TouchCollider
    {
        // The collider is looked up on every read, so it finds the one that
        // MonsterViewManager.CreateView adds.
        get { return GetComponent<BoxCollider2D>(); }
    }

    // Shown over the creature while the ground panel's eye is open.
    public GameObject Mark;

    void Start()
    {
        Mark.SetActive(false);
    }

    void OnMouseUp()
    {
        GameController controller = Singleton<GameController>.Instance;
        if (controller.CurrentGameState != GameState.EGS_Gameplay || _monsterData._IsDead)
            return;
        if (controller.CurrentControlState == ControlState.ECS_Poison)
        {
            // With no poison left, the tap is ignored and the tool stays armed.
            if (Singleton<ItemBagManager>.Instance.CheckItemQuantity((int)SolriRo.ItemId.Poison) <= 0)
                return;
            Singleton<ItemBagManager>.Instance.UpdateBag((int)SolriRo.ItemId.Poison, -1);
            _monsterData.Die();
            // Toxic 4 is a full poison. The FoodUpdate that follows sets the tile's food to 0,
            // because toxic ground gives none.
            _monsterData._Parent._TileGroundData._Toxic = 4;
            _monsterData._Parent.FoodUpdate();
            Singleton<ToxicEffectControl>.Instance.SetToxicEffectDirty();
            Singleton<Player>.Instance._playerData.AchievementCounter[(int)AchievementCounter.The_Executioner]++;
            Singleton<Player>.Instance.achievementChecker(AchievementCounter.The_Executioner);
            EndTool();
        }
        else if (controller.CurrentControlState == ControlState.ECS_ControlStoreDNA)
        {
            if (Singleton<ItemBagManager>.Instance.CheckItemQuantity((int)SolriRo.ItemId.DNArestore) <= 0)
                return;
            Singleton<ItemBagManager>.Instance.UpdateBag((int)SolriRo.ItemId.DNArestore, -1);
            PlayerData data = Singleton<Player>.Instance._playerData;
            int stored;
            // TryGetValue leaves stored at 0 for a creature with no card yet, so the first store
            // writes 1.
            data.DNAStorage.TryGetValue(_monsterData._MonsterID, out stored);
            data.DNAStorage[_monsterData._MonsterID] = stored + 1;
            Singleton<ItemBagManager>.Instance.RecycleInventoryAmount();
            GetComponent<AnimalReaction>().ShowEmotion(EmotionType.Science);
            EndTool();
        }
        else if (controller.CurrentControlState == ControlState.ECS_None)
        {
            GetComponent<AnimalReaction>().ShowEmotion(EmotionType.Smile);
        }
    }

    static void EndTool()
    {
        // The camera's x and y are divided by per-axis factors and truncated toward zero, giving
        // the coordinates handed to DisplayVisibleGrid.
        int x = (int)(Camera.main.transform.position.x / 1.49f);
        int y = (int)(Camera.main.transform.position.y / 1.71f);
        Singleton<UIManager>.Instance.worldMapGrid.DisplayVisibleGrid(x, y, false);
        Singleton<UIManager>.Instance.HideHomeScreen(false, false, false);
        Singleton<GameController>.Instance.CurrentControlState = ControlState.ECS_None;
    }
}
