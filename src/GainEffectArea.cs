/*
 * Spawns a burst of flying icons that travel from a given point to the energy or coin counter.
 * Each public method instantiates count copies of its prefab under this object. It hands each copy
 * to GainEffectIcon.PlayEffect with a random flight of 1.5 to 2.5 seconds and gives it a random
 * scale.
 */
using UnityEngine;

public class GainEffectArea : MonoBehaviour
{
  public GameObject EnergyEffectPrefab;
  public GameObject CoinEffectPrefab;
  public GameObject EnergyLocation;
  public GameObject CoinLocation;

  // Use this for initialization
  void Start ()
  {
    
  }

  // Update is called once per frame
  void Update ()
  {
		
  }

  public void PlayGainEnergyEffect(Vector3 pos, int count)
  {
    for (int i = 0; i< count; i++)
    {
      GameObject obj = Instantiate(EnergyEffectPrefab, this.gameObject.transform);
      obj.GetComponent<GainEffectIcon>().PlayEffect(pos, EnergyLocation.gameObject.transform.position, Random.Range(1.5f,2.5f));
      float scaleRandom = Random.Range(0.8f, 1.2f);
      // Only x and y are scaled, so z stays 1.
      obj.gameObject.transform.localScale = new Vector3(scaleRandom, scaleRandom, 1);
    }
  }

  public void PlayGainCoinEffect(Vector3 pos, int count)
  {
    for (int i = 0; i < count; i++)
    {
      GameObject obj = Instantiate(CoinEffectPrefab, this.gameObject.transform);
      obj.GetComponent<GainEffectIcon>().PlayEffect(pos, CoinLocation.gameObject.transform.position, Random.Range(1.5f, 2.5f));
      // Coins can scale up to 1.4, which is larger than the 1.2 cap on energy icons.
      float scaleRandom = Random.Range(0.8f, 1.4f);
      obj.gameObject.transform.localScale = new Vector3(scaleRandom, scaleRandom, 1);
    }
  }
}
