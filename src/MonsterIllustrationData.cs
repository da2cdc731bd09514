using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;

/// <summary>
/// The field guide's page of one creature: its state and its photos. fileList holds the photo
/// indexes (file SnapShot/{id}_{index}.png); coverIndex is the one shown on the page.
/// </summary>
[ProtoContract]
public class MonsterIllustrationData
{
    [ProtoMember(1)] public int monsterID;
    [ProtoMember(2)] public MonsterState currentState;
    [ProtoMember(3)] public int coverIndex;
    [ProtoMember(4)] public List<string> fileList = new List<string>();

    public MonsterIllustrationData() { }

    public MonsterIllustrationData(MonsterTableData data, MonsterState state, int cover)
    {
        monsterID = data.id;
        currentState = state;
        coverIndex = cover;
    }
}
