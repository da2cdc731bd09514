using System.Collections;
using UnityEngine;

/// <summary>
/// The elf summoned with the Christmas souls. Next to a snowman it spends one soul and brings the
/// snowman to life as a creature; with no snowman it just leaves.
/// </summary>
public class ElfObject : MonoBehaviour
{
    public void Init(TileGround tile, CustomVector3 snowman, int monsterID)
    {
        StartCoroutine(Revive(tile, snowman, monsterID, Singleton<GameController>.Instance.ControlParameter));
    }

    IEnumerator Revive(TileGround tile, CustomVector3 snowman, int monsterID, int itemID)
    {
        yield return new WaitForSeconds(1.5f);
        if (snowman != null && tile != null && Singleton<ItemBagManager>.Instance.CheckItemQuantity(itemID) > 0)
        {
            Singleton<ItemBagManager>.Instance.UpdateBag(itemID, -1);
            Singleton<DecorationViewManager>.Instance.ReviveDecoration(tile, snowman, monsterID);
        }
        Destroy(gameObject);
    }
}
