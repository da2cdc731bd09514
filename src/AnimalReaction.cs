using UnityEngine;

/// <summary>
/// Shows a creature's feeling over it (GlobalDefine._EmotionPrefabs by EmotionType).
/// </summary>
public class AnimalReaction : MonoBehaviour
{
    public GameObject EmotionRoot;

    public void ShowEmotion(EmotionType type)
    {
        var prefabs = Singleton<GlobalDefine>.Instance._EmotionPrefabs;
        if ((int)type < prefabs.Count)
        {
            Destroy(Instantiate(prefabs[(int)type], EmotionRoot.transform), 2f);
        }
    }
}
