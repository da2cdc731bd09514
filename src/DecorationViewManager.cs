/*
 * Keeps one scene object per placed decoration in step with the player's Decorations dictionary,
 * with positions as keys. Placement runs in three steps: OnDrawDecoration stores the chosen item
 * ID and asks for confirmation, YesForDecoration switches input into decoration placing, and
 * PutDecorationObject writes the new DecorationItem and takes one item from the bag. Changes to
 * the data only set a dirty flag. The next Update then runs UpdateNormalView, which builds missing
 * views and calls SyncViewAndData to destroy views whose data is gone. objectList is the only
 * record of which views exist.
 */
using System.Collections.Generic;
using UnityEngine;

public class DecorationViewManager : Singleton<DecorationViewManager>
{
	private bool DecorationDirtyFlag;

	private int CurrentDecorationID;

	private Dictionary<CustomVector3, GameObject> objectList = new Dictionary<CustomVector3, GameObject>();

	public void UpdateNormalView()
	{
		// Only positions without a view are built, so a view made before its time limit ran out
		// keeps the normal prefab until it is removed and built again.
		foreach (KeyValuePair<CustomVector3, DecorationItem> item in Singleton<Player>.Instance._playerData.Decorations)
		{
			if (!CheckIfExist(item.Key))
			{
				ItemTableData itemTableData = Singleton<TableManager>.Instance._ItemTable[item.Value.ItemID];
				if (!item.Value.IsTimeLimit)
				{
					CreateViewObject(item, itemTableData, isDecline: false);
				}
				else if (item.Value.IsTimeLimit)
				{
					// Expiry is CreateTime plus LastTime. A LastTime of 2 days means the normal
					// prefab is still used at exactly that moment, since CompareTo returns 0
					// there, and the declined prefab is used after it.
					System.DateTime expiry = item.Value.CreateTime.Add(item.Value.LastTime);
					if (System.DateTime.Now.CompareTo(expiry) <= 0)
					{
						CreateViewObject(item, itemTableData, isDecline: false);
					}
					else
					{
						CreateViewObject(item, itemTableData, isDecline: true);
					}
				}
			}
		}
		// Runs after creation so that views whose data was removed are destroyed in the same pass.
		SyncViewAndData();
	}

	/// <summary>
	/// Checks the keys one by one with the == operator instead of a dictionary lookup, and stops at
	/// the first match.
	/// </summary>
	public bool CheckIfExist(CustomVector3 input)
	{
		bool result = false;
		foreach (KeyValuePair<CustomVector3, GameObject> pair in objectList)
		{
			if (input == pair.Key)
			{
				result = true;
				break;
			}
		}
		return result;
	}

	public void SyncViewAndData()
	{
		// Keys are gathered first and removed after the loop, because removing from a Dictionary
		// while enumerating it throws InvalidOperationException.
		List<CustomVector3> list = new List<CustomVector3>();
		Dictionary<CustomVector3, GameObject>.Enumerator enumerator = objectList.GetEnumerator();
		while (enumerator.MoveNext())
		{
			KeyValuePair<CustomVector3, GameObject> current = enumerator.Current;
			if (!Singleton<Player>.Instance._playerData.Decorations.ContainsKey(current.Key))
			{
				Object.Destroy(current.Value);
				list.Add(current.Key);
			}
		}
		for (int i = 0; i < list.Count; i++)
		{
			objectList.Remove(list[i]);
		}
	}

	public void SetDecorationViewDirty()
	{
		DecorationDirtyFlag = true;
	}

	public void OnDrawDecoration(int itemID)
	{
		// Stored here so that PutDecorationObject, called later after the confirmation, knows
		// which item to place.
		CurrentDecorationID = itemID;
		string content = Singleton<TableManager>.Instance._LocalizationTextTable[2133].textDic[Singleton<Player>.Instance._CurrentLanguage];
		Singleton<UIManager>.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp).show(content, YesForDecoration, null, true, false);
	}

	public void YesForDecoration()
	{
		Singleton<GameController>.Instance.CurrentControlState = ControlState.ECS_DecorationObject;
		Singleton<MonsterViewManager>.Instance.SetMonsterTouchColliderEnable(isEnable: false);
		// The cast truncates toward zero: a camera x of 4.0 gives 4.0 / 1.49 ≈ 2.68, so
		// playerCoorX is 2.
		int playerCoorX = (int)(Camera.main.transform.position.x / 1.49f);
		int playerCoorY = (int)(Camera.main.transform.position.y / 1.71f);
		Singleton<UIManager>.Instance.worldMapGrid.DisplayVisibleGrid(playerCoorX, playerCoorY, true);
		Singleton<UIManager>.Instance.HideHomeScreen(true, false, true);
	}

	public void PutDecorationObject(Vector3 position)
	{
		Singleton<AnalyticsManager>.Instance.LogEvent(AnalyticsEventCategory.Xmas, "DecorationObject", string.Empty, 0);
		ItemTableData itemTableData = Singleton<TableManager>.Instance._ItemTable[CurrentDecorationID];
		CustomVector3 customVector = new CustomVector3(position.x, position.y, position.z);
		System.TimeSpan lastTime = default(System.TimeSpan);
		bool isTimeLimit = false;
		// The four-argument TimeSpan constructor takes days first, so a LastingTime of 3 gives a
		// 3-day limit. A value of 0 or less means no limit.
		if (itemTableData.LastingTime > 0)
		{
			lastTime = new System.TimeSpan(itemTableData.LastingTime, 0, 0, 0);
			isTimeLimit = true;
		}
		// Dictionary.Add throws if a decoration already sits at this exact position, and this
		// happens before the bag is reduced.
		Singleton<Player>.Instance._playerData.Decorations.Add(customVector, new DecorationItem(CurrentDecorationID, customVector, isTimeLimit, lastTime, System.DateTime.Now));
		Singleton<ItemBagManager>.Instance.UpdateBag(CurrentDecorationID, -1);
		DecorationDirtyFlag = true;
	}

	private void Update()
	{
		// The rebuild is deferred to one place per frame, so several changes within a frame cause
		// a single pass.
		if (DecorationDirtyFlag)
		{
			UpdateNormalView();
			DecorationDirtyFlag = false;
		}
	}

	public void CreateViewObject(KeyValuePair<CustomVector3, DecorationItem> kvp, ItemTableData data, bool isDecline)
	{
		string suffix = string.Empty;
		if (isDecline)
		{
			suffix += "G";
		}
		// Declined decorations load the prefab name with "G" appended, from the same resource
		// folder.
		GameObject prefab = Resources.Load<GameObject>(Singleton<GlobalDefine>.Instance.DecorationPrefabPath + data.PrefabName + suffix);
		// The object is parented under this manager and then moved to the stored position.
		GameObject decoration = Object.Instantiate(prefab, transform.position, transform.rotation, transform);
		decoration.transform.position = new Vector3(kvp.Key.x, kvp.Key.y, kvp.Key.z);
		// Add throws on a duplicate key, which is why UpdateNormalView checks CheckIfExist before
		// calling this.
		objectList.Add(kvp.Key, decoration);
	}

	public void OnRemoveRecycle(GameObject garbage)
	{
		CustomVector3 customVector = null;
		foreach (KeyValuePair<CustomVector3, GameObject> pair in objectList)
		{
			if (pair.Value == garbage)
			{
				customVector = pair.Key;
			}
		}
		// An object that is not tracked is still destroyed below, but gives no reward and changes
		// no data.
		if (customVector != null)
		{
			objectList.Remove(customVector);
			Singleton<Player>.Instance._playerData.Decorations.Remove(customVector);
			Vector3 viewportPoint = Camera.main.WorldToViewportPoint(garbage.transform.position);
			Vector3 screenPosition = new Vector3(viewportPoint.x * Camera.main.pixelWidth, viewportPoint.y * Camera.main.pixelHeight, 0f);
			// Random.value lies in [0, 1], so about one in four removals gives 1 coin and the rest
			// give 5000 energy.
			if (UnityEngine.Random.value < 0.25f)
			{
				Singleton<UIManager>.Instance.PlayCoinEffect(screenPosition, 1);
				Singleton<Player>.Instance.gainGameCoin(1);
			}
			else
			{
				Singleton<UIManager>.Instance.PlayEnergyEffect(screenPosition, 12);
				Singleton<Player>.Instance.gainEnergy(5000);
			}
		}
		Object.Destroy(garbage);
	}

	public void ReviveDecoration(TileGround tile, CustomVector3 key, int monsterID)
	{
		MonsterData monsterData = MonsterData.CreateWithID(monsterID, tile);
		monsterData._ViewIndex = tile.GetMonsterViewIndex(monsterData);
		tile._TileGroundData._monsters.Add(monsterData);
		// Only the data is removed here. The dirty flag lets the next Update's SyncViewAndData
		// destroy the view.
		Singleton<Player>.Instance._playerData.Decorations.Remove(key);
		SetDecorationViewDirty();
		Singleton<MonsterViewManager>.Instance.CreateSearchResultViewByData(monsterData);
		Singleton<Player>.Instance.SaveRecord();
	}
}
