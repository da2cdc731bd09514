/*
 * Picks the creature whose view is on screen and nearest its center in viewport coordinates. A
 * screen picture is saved into that creature's album, the discovery and achievement counters are
 * updated, the snapshot effect plays and the record is saved. The screen closes after every shot,
 * whether or not a creature was found.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// The camera: a shot photographs the creature nearest the screen's center, keeps the picture as
/// SnapShot/{id}_{index}.png in the field guide's album (the first is the cover), and discovers the
/// creature if it was only seen; then the screen closes back to the island.
/// </summary>
public class UICameraLayoutControllr : BasicUIController
{
    public override bool OpenUI()
    {
        Singleton<AnalyticsManager>.Instance.gaV4.LogScreen("Camera");
        return base.OpenUI();
    }

    public void OnClickShot()
    {
        MonsterData target = null;
        float best = float.MaxValue;
        foreach (MonsterData data in Singleton<Player>.Instance.GetAllMonsterData())
        {
            MonsterView view = Singleton<MonsterViewManager>.Instance.GetMonsterViewByMonsterData(data);
            if (view == null)
                continue;
            Vector3 point = Camera.main.WorldToViewportPoint(view.transform.position);
            // Viewport coordinates run from 0 to 1 on both axes, so the center is (0.5, 0.5) and a
            // view at (0.8, 0.9) is 0.5 away; only views inside that range count.
            float distance = Vector2.Distance(point, new Vector2(0.5f, 0.5f));
            if (point.x >= 0 && point.x <= 1 && point.y >= 0 && point.y <= 1 && distance < best)
            {
                best = distance;
                target = data;
            }
        }
        if (target != null)
        {
            TakePhoto(target);
        }
        CloseUI();
    }

    void TakePhoto(MonsterData target)
    {
        Player player = Singleton<Player>.Instance;
        MonsterIllustrationData page = player.monsterIllustration[target._MonsterID];
        int index = 0;
        foreach (string file in page.fileList)
        {
            // The new index is one past the largest existing one, so files "0" and "2" give 3 and
            // an empty list gives 0; gaps left by deleted photos are not reused.
            index = Mathf.Max(index, int.Parse(file) + 1);
        }

        Texture2D picture = UIIllustration.GetRTPixels(new RenderTexture(Screen.width, Screen.height, 24));
        string folder = Application.persistentDataPath + "/SnapShot/";
        Directory.CreateDirectory(folder);
        File.WriteAllBytes(folder + target._MonsterID + "_" + index + ".png", picture.EncodeToPNG());
        page.fileList.Add(index.ToString());
        // The first photo of a creature becomes its cover.
        if (page.fileList.Count == 1)
            page.coverIndex = index;

        // Only a creature in the Appear state counts as a new species; it moves to Discover and
        // raises the Biologist counter, while every shot raises Photographer.
        bool newSpecies = page.currentState == MonsterState.Appear;
        if (newSpecies)
        {
            page.currentState = MonsterState.Discover;
            player._playerData.AchievementCounter[(int)AchievementCounter.Biologist]++;
            player.achievementChecker(AchievementCounter.Biologist);
        }
        player._playerData.AchievementCounter[(int)AchievementCounter.Photographer]++;
        player.achievementChecker(AchievementCounter.Photographer);
        Singleton<AnalyticsManager>.Instance.LogEvent(AnalyticsEventCategory.Photo, "TakePhoto", target._MonsterID.ToString(), index);

        SnapShotEffect effect = Instantiate(Singleton<UIManager>.Instance.snapEffectPrefab, Singleton<UIManager>.Instance.transform).GetComponent<SnapShotEffect>();
        effect.SetSnap(Sprite.Create(picture, new Rect(0, 0, picture.width, picture.height), new Vector2(0.5f, 0.5f)));
        effect.PlaySignature(target, newSpecies);
        player.SaveRecord();
    }

    public void OnClickClose()
    {
        CloseUI();
    }
}
