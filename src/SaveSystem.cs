using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using ProtoBuf;

/// <summary>
/// Saves the game as protobuf in a file under Application.persistentDataPath. The file holds the
/// bytes as Base64 text, the same ASCII text the cloud save keeps.
/// </summary>
public static class SaveSystem
{
    const string SaveFileName = "Save.dat";

    static string SavePath
    {
        get { return Path.Combine(Application.persistentDataPath, SaveFileName); }
    }

    public static bool IsRecorded()
    {
        return File.Exists(SavePath);
    }

    /// <summary>
    /// Reads the local save, or the cloud save's text when isFromCloud. The timeline goes back to
    /// the TimeLineManager here; the rest is the caller's.
    /// </summary>
    public static SaveData load(bool isFromCloud, string cloudText)
    {
        string text = isFromCloud ? cloudText : File.ReadAllText(SavePath);
        SaveData data;
        using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(text)))
        {
            data = Serializer.Deserialize<SaveData>(stream);
        }
        if (data.playerData == null)
        {
            data.playerData = new PlayerData();
        }
        Singleton<TimeLineManager>.Instance.timeLineDic = data.timeLine;
        return data;
    }

    /// <summary>
    /// Writes the save file and, while cloud saving is on, hands the same text to the cloud save.
    /// </summary>
    public static void save(Player player, List<TileGroundData> tileGroundDatas, Dictionary<DateTime, TimeLineData> timeLine)
    {
        SaveData data = new SaveData();
        data.playerData = player._playerData;
        data.tileGroundDatas = tileGroundDatas;
        data.eventManager = player._EventManager;
        data.monsterIllustration = player.monsterIllustration;
        data.timeLine = timeLine ?? new Dictionary<DateTime, TimeLineData>();

        string text;
        using (MemoryStream stream = new MemoryStream())
        {
            Serializer.Serialize(stream, data);
            text = Convert.ToBase64String(stream.ToArray());
        }
        File.WriteAllText(SavePath, text);

        if (Singleton<GameController>.Instance.CurrentAutoSave)
        {
            player.saveToCloud(text);
        }
    }
}
