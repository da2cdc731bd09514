/*
 * Moves a spawned star at a fixed speed toward its end point and destroys it there. When the star
 * is clicked first, it grants a gacha draw, shows it in a popup, and records the catch time.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ShootingStarObject : MonoBehaviour
{
    private const int TableGroupID = 1;
    private float speed;

    private Vector3 endPosition;

   public void Init(float speed, Vector3 endPosition)
    {
        this.speed = speed;
        this.endPosition = endPosition;
    }

    public void OnMouseDown()
    {
        // Setting LastGetShootingStar to now stops ShootingStarController from spawning more stars
        // until the next day.
        var item = Singleton<GachaManager>.Instance.Draw(TableGroupID);
        Singleton<UIManager>.Instance.GetUIController<UIItemGetPopup>(UITAG.ItemGetPopup).Show(item);
        Singleton<Player>.Instance._playerData.LastGetShootingStar = System.DateTime.Now;
        GameObject.DestroyObject(this.gameObject);
    }

    private void Update()
    {
        float step = speed * Time.deltaTime;
        transform.position = Vector3.MoveTowards(transform.position, endPosition, step);
        // The end point lies below the screen, so reaching it removes an uncaught star.
        if (transform.position.y <= endPosition.y)
        {
            Destroy(this.gameObject);
        }
    }
}
