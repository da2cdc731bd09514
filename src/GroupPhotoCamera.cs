using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows in the group photo only the monsters the player has found; the check runs once, in Start.
/// </summary>
public class GroupPhotoCamera : MonoBehaviour {

    public GameObject MonsterNode;
    

    // Use this for initialization
    void Start () {

        UpdateMonsterExist();
    }
	
	// Update is called once per frame
	void Update () {

    }

    void UpdateMonsterExist()
    {
        // 먼저 플레이어가 조사한 몬스터들을 가져옵니다.
        Dictionary<int, MonsterIllustrationData> monsterIllustData = Singleton<Player>.Instance.monsterIllustration;

        // 전체 돌아가면서 플레이어가 조사한 몬스터에 해당하지 않는 몬스터는 사진에 안나오게 합니다.
        foreach (var pair in monsterIllustData)
        {
            // Child objects must be named Animal plus the key padded to three digits, e.g. key 7
            // gives Animal007; keys with no matching child are skipped.
            Transform target = MonsterNode.transform.Find(string.Format("Animal{0:000}", pair.Key));
            if (target == null)
                continue;

            // Appear, Discover and Extinct all count as found, so extinct monsters stay in the
            // photo; any other state hides them.
            bool isVaild = pair.Value.currentState == MonsterState.Appear || pair.Value.currentState == MonsterState.Discover || pair.Value.currentState == MonsterState.Extinct;
            target.gameObject.SetActive(isVaild);
        }
    }
}
