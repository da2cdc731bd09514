/*
 * Pairs an item id and quantity with the integer weight used by the gacha draw.
 */
using UnityEngine;

public class ItemProbability {
  public PlayerItem ItemData;
  public int Probability;

  public ItemProbability(int id, int quantity, int probability) {
    ItemData = new PlayerItem(id, quantity);
    Probability = probability;
  }
}
