using UnityEngine;
using ProtoBuf;

/// <summary>
/// One entry of the island's timeline: an icon and a text, which takes parameter as {0} when
/// useParameter.
/// </summary>
[ProtoContract]
public class TimeLineData
{
    [ProtoMember(1)] public string icon;
    [ProtoMember(2)] public int textID;
    [ProtoMember(3)] public bool useParameter;
    [ProtoMember(4)] public string parameter;

    public TimeLineData() { }

    public TimeLineData(string icon, int textID, bool useParameter, string parameter)
    {
        this.icon = icon;
        this.textID = textID;
        this.useParameter = useParameter;
        this.parameter = parameter;
    }

    public string GetText()
    {
        string text = Singleton<TableManager>.Instance._LocalizationTextTable[textID].textDic[Singleton<Player>.Instance._CurrentLanguage];
        return useParameter ? string.Format(text, parameter) : text;
    }
}
