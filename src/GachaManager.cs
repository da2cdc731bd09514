/*
 * Draws a random item from a weighted probability table and adds it to the player's bag. Draw
 * takes the table's list from TableManager. GetPercentageTable turns each integer weight into its
 * share of the total, keyed by list index. Draw then adds up those shares until the roll falls
 * below the running sum.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class GachaManager : Singleton<GachaManager> {
  public PlayerItem Draw(int id) // draw by probabilitytable id
  {
    System.Random rnd = new System.Random();
    // Rolls one of 0.00 to 0.99 in steps of 0.01, because the upper bound of Next is exclusive.
    float ran = rnd.Next(0, 100) / 100f;
    List<ItemProbability> probabilityTable = Singleton<TableManager>.Instance._ProbabilityTable[id].probabilityList;
    Dictionary<int, float> percentageTable = GetPercentageTable(probabilityTable);
    float accumulatedPercent = 0;
    PlayerItem drawResult = null;

    foreach (KeyValuePair<int, float> element in percentageTable) {
      // Example: weights 1 and 3 give shares 0.25 and 0.75; a roll of 0.30 fails the first, raises
      // the sum to 0.25, then passes the second and picks index 1.
      if (ran < accumulatedPercent + element.Value) {
        drawResult = new PlayerItem(probabilityTable[element.Key].ItemData.id, probabilityTable[element.Key].ItemData.quantity);
        break;
      }
      else
        accumulatedPercent += element.Value;
    }

    Singleton<ItemBagManager>.Instance.UpdateBag(drawResult.id, drawResult.quantity);

    return drawResult;
  }

  /// <summary>
  /// The shares sum to 1 because every weight is divided by the same total.
  /// </summary>
  private Dictionary<int, float> GetPercentageTable(List<ItemProbability> elementTable) {
    Dictionary<int, float> percentageTable = new Dictionary<int, float>();
    int probabilityAmount = 0;

    for (int i = 0; i < elementTable.Count; i++)
      probabilityAmount += elementTable[i].Probability;

    for (int i = 0; i < elementTable.Count; i++)
      percentageTable.Add(i, (float)elementTable[i].Probability / (float)probabilityAmount);


    return percentageTable;
  }
}
