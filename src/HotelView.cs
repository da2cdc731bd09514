/*
 * Drives the hotel building on the map, polling the event manager every frame so that the diamond
 * icon and the click collider are active only while the hotel holds diamonds. A click has two
 * outcomes: in meteor control mode it spends a meteor on the hotel's tile and returns the screen
 * to normal, and otherwise it collects the hotel diamonds with a coin effect at the icon's
 * on-screen position.
 */
using UnityEngine;
using SolriRo;
using Firebase.Analytics;


public class HotelView : MonoBehaviour
{
	public GameObject DiamondIcon;
	public BoxCollider2D collider;

	// Use this for initialization
	void Start()
	{
		// Stays null if the object has no BoxCollider2D, which is why Update checks it before use.
		collider = gameObject.GetComponent<BoxCollider2D>();
	}
	
	// Update is called once per frame
	void Update()
	{
        DiamondIcon.SetActive(Player.Instance._EventManager.CurrentHotelDiamond() > 0);
        if (collider != null)
        {
            // Zero diamonds disables the collider together with the icon, so the hotel only takes
            // clicks while there is something to collect.
            collider.enabled = Player.Instance._EventManager.CurrentHotelDiamond() > 0;
        }
	}

    public void OnClickHotel()
    {
        if (GameController.Instance.CurrentControlState == ControlState.ECS_ControlMeteor)
        {
            // With no meteor in the bag the click does nothing, and the control state is left as
            // it was.
            if (ItemBagManager.Instance.CheckItemQuantity((int)ItemId.Meteor) > 0)
            {
                ItemBagManager.Instance.UpdateBag((int)ItemId.Meteor, -1);
                Player.Instance._playerData.UsedMeteor++;

                var eventData = Player.Instance._EventManager.GetEventData(IslandEventType.Hotel);
                // The meteor lands on the tile at the hotel event's coordinates, not at the point
                // clicked.
                var gather = Player.Instance.GetTileByCoordinate(eventData.Coordinate_x, eventData.Coordinate_y);
                EventViewManager.Instance.onPerformMeteorEffect(gather);
                MonsterViewManager.Instance.SetMonsterTouchColliderEnable(true);
                // The camera position is divided by fixed factors per axis and truncated to
                // integers, e.g. x = 7.45 gives 7.45 / 1.49 = 5.
                int CameraPosX = (int)(Camera.main.transform.position.x / 1.49f);
                int CameraPosY = (int)(Camera.main.transform.position.y / 1.71f);
                UIManager.Instance.worldMapGrid.DisplayVisibleGrid(CameraPosX, CameraPosY, false);
                UIManager.Instance.HideHomeScreen(false, false, false);
                AnalyticsManager.Instance.LogEvent(AnalyticsEventCategory.Shop, "AfterMeteorite", string.Empty, Player.Instance._playerData.UsedMeteor);
                AnalyticsManager.Instance.LogEvent(AnalyticsEventCategory.Shop, "AfterMeteorite", gather._AreaTag.ToString(), 0);
            }
        }
        else
        {
            var diamond = Player.Instance._EventManager.GetHotelDiamond();
            // The viewport point is in the 0..1 range and is scaled to pixels, e.g. (0.5, 0.25) on
            // a 1920x1080 camera gives (960, 270).
            var uiPos = Camera.main.WorldToViewportPoint(DiamondIcon.transform.position);
            var displayPos = new Vector3(uiPos.x * Camera.main.pixelWidth, uiPos.y * Camera.main.pixelHeight, 0);
            UIManager.Instance.PlayCoinEffect(displayPos, diamond);
        }
    }
}
