/*
 * Polls the event manager every frame and hides the hunter diamond object while a monster-hunter
 * event exists; nothing in this class shows it again. The click handler looks up the same event
 * and reads its Parameter.
 */
using UnityEngine;
using SolriRo;
using Firebase.Analytics;


public class HunterView : MonoBehaviour
{
    public GameObject HunterDiamond;


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        var eventData = Player.Instance._EventManager.GetEventData(IslandEventType.MonsterHunter);
        if (eventData != null)
        {
            HunterDiamond.SetActive(false);
        }
    }

    public void OnClickHunter()
    {
        var eventData = Player.Instance._EventManager.GetEventData(IslandEventType.MonsterHunter);
        if (eventData != null)
        {
            if (eventData.Parameter >0)
            {
            }

        }
    }
}
