/*
 * Spawns a copy of the wave prefab at a random point inside the main camera's screen corners, at z
 * 299.6, parented under this object.
 */
using UnityEngine;

public class WaveManager : MonoBehaviour {
    public GameObject wave;
    float _plantWaveTimer;
    float interval;

    // Use this for initialization
    void Start () {
        

        
    }

    // Update is called once per frame
    void Update () {

        interval += Time.deltaTime;


        // At most one wave spawns per frame, and the timer then restarts from zero. At 60 fps this
        // is about every second frame, roughly 30 waves a second.
        if (interval >= 0.03f)
        {
            Vector3 _posMin = Camera.main.ScreenToWorldPoint(new Vector2(0, 0));
            Vector3 _posMax = Camera.main.ScreenToWorldPoint(new Vector2(Camera.main.pixelWidth, Camera.main.pixelHeight));
            Vector3 newWave = new Vector3(Random.Range(_posMin.x, _posMax.x), Random.Range(_posMin.y, _posMax.y), 299.6f);
            GameObject plantWave = Instantiate(wave, newWave, gameObject.transform.rotation, gameObject.transform);
            interval = 0;
        }


        _plantWaveTimer -= Time.deltaTime;

    }
}
