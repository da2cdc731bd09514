/*
 * Lets a snowman be revived by tapping it while the game is in ECS_Snowman_Revive. Update enables
 * the child BoxCollider2D only in that state, and OnClickSnowman performs the revive.
 */
using UnityEngine;

public class SnowmanTouch : MonoBehaviour {

    BoxCollider2D box;

    void Start()
    {
        box = GetComponentInChildren<BoxCollider2D>();
    }
	// Update is called once per frame
	void Update () {
        box.enabled = (Singleton<GameController>.Instance.CurrentControlState == ControlState.ECS_Snowman_Revive);
	}

    public void OnClickSnowman()
    {
        if (Singleton<GameController>.Instance.CurrentControlState == ControlState.ECS_Snowman_Revive)
        {
            GetComponentInChildren<Animator>().SetTrigger("Revive");
            Singleton<MonsterViewManager>.Instance.SetMonsterTouchColliderEnable(true);
            // The camera position, converted to an approximate tile, becomes the centre of the
            // grid's fade-out wave.
            int x = (int)(Camera.main.transform.position.x / 1.49f);
            int y = (int)(Camera.main.transform.position.y / 1.71f);
            Singleton<UIManager>.Instance.worldMapGrid.DisplayVisibleGrid(x, y, false);
            Singleton<UIManager>.Instance.HideHomeScreen(false, false, false);
            Singleton<GameController>.Instance.CurrentControlState = ControlState.ECS_None;

            // The revive is counted, and reviveCap of item 9901 is removed from the bag, after the
            // state has returned to ECS_None.
            Singleton<Player>.Instance._playerData.seasonEventData.snowmanReviveCount++;
            Singleton<ItemBagManager>.Instance.UpdateBag(9901, -Singleton<GlobalDefine>.Instance.reviveCap);

        }
        
    }
}
