using UnityEngine;

/// <summary>
/// Empty behaviour. No code here reads _shader01.
/// </summary>
public class WorldMap : MonoBehaviour
{
    public Material _shader01;

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnGUI()
    {
    }
}
