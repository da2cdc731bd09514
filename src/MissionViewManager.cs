using UnityEngine;

/// <summary>
/// Shows the mission's find on the island while there is a mission.
/// </summary>
public class MissionViewManager : Singleton<MissionViewManager>
{
    public GameObject MissionObject;
    private bool _Dirty = true;

    public void SetViewDirty()
    {
        _Dirty = true;
    }

    void Update()
    {
        if (_Dirty)
        {
            _Dirty = false;
            MissionObject.SetActive(Singleton<Player>.Instance._playerData.missionData.missionType != MissionType.None);
        }
    }
}
