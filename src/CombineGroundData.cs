/*
 * Holds a ground type together with a list of tiles.
 */
using System.Collections.Generic;
using UnityEngine;

public class CombineGroundData {
	public GroundType CombineType;
	public List<TileGround> TileList;
}
