using UnityEngine;


public class GameTile : MonoBehaviour {
  /// <summary>
  /// Tile coordinate on the map grid.
  /// </summary>
  public Vector3 Coordinate;

  // Use this for initialization
  void Start () {
		
  }
	
  // Update is called once per frame
  void Update () {
		
  }
}
