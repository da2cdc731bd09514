/*
 * Runs a Christmas-campaign Santa who flies across the view during gameplay and gives a gift item
 * when tapped, plus helpers for gift fly-in effects and startling monsters. Update drives the
 * cycle. Once SantaInterval seconds have passed since the player's last gift, Santa becomes
 * available, then alternates a 30-second rest with a 15-second flight along a randomly aimed line
 * near the camera. OnClickSanta records the gift time in player data, adds an item and starts an
 * escape coroutine, which plays the gift effect from Santa's screen position before hiding him.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
public class XmasEventManager : Singleton<XmasEventManager>
{
    /// <summary>
    /// Only the direction from StartPos to EndPos drives movement, so Santa can pass beyond EndPos
    /// before the flight ends.
    /// </summary>
    public Vector3 StartPos;
    public Vector3 EndPos;

    /// <summary>
    /// World units per second along the flight direction.
    /// </summary>
    public float SantaSpeed=0.1f;
    /// <summary>
    /// True while a gift can be claimed; set when the interval elapses and cleared by a click.
    /// </summary>
    public bool SantaAppear = false;
    public Animator Santa;
    /// <summary>
    /// SantaTimer counts seconds within the current rest or flight phase and is reset to 0 at each
    /// switch.
    /// </summary>
    public bool SantaRest = true;
    public float SantaTimer=0;

    public int SNOWMAN_ID = 50;
    public GameObject SnowmanPrefab;
    public Dictionary<int, GameObject> SnowmansObject = new Dictionary<int, GameObject>();
    public bool SnowmanDirty = true;

    public int CurrentXmasObjectID = 0;
    public bool XmasObjectsDirty = true;

    /// <summary>
    /// One of these three icons is picked at random in PlayGainGiftEffect.
    /// </summary>
    public GameObject GiftPrefab1;
    public GameObject GiftPrefab2;
    public GameObject GiftPrefab3;

    // Start is called before the first frame update
    void Start()
    {
    }


    // Update is called once per frame
    void Update()
    {
        // Outside gameplay Santa is hidden each frame and SantaTimer does not advance, so the
        // cycle pauses rather than resets.
        if (Singleton<GameController>.Instance.CurrentGameState != GameState.EGS_Gameplay)
        {
            Santa.gameObject.SetActive(false);
            return;
        }

        if (Singleton<GlobalDefine>.Instance.IsDuringXmasCampaigh())
        {
            if (!SantaAppear)//圣诞老人以隐身的形态出现
            {
                // With an interval of 3600, Santa becomes available one hour after the last gift,
                // measured in local time.
                DateTime lasttime = Singleton<Player>.Instance._playerData.seasonEventData.LastGiftTime.AddSeconds(Singleton<GlobalDefine>.Instance.SantaInterval);
                if (lasttime < DateTime.Now)
                {
                    SantaAppear = true;
                    Santa.SetTrigger("Run");
                }
            }
            else//圣诞老人准备逃跑
            {
                //判断运动方式 运动速度和运动的间隔
                SantaTimer += Time.deltaTime;
                if (!SantaRest)
                {
                    if (SantaTimer > 15)
                    {
                        SantaRest = true;
                        SantaTimer = 0;
                        Santa.gameObject.SetActive(false);
                    }
                    else
                    {
                        // At SantaSpeed 0.1, a 15-second flight covers about 1.5 world units
                        // whatever the distance between the endpoints.
                        Santa.gameObject.transform.position = Santa.gameObject.transform.position + SantaSpeed * Time.deltaTime * (EndPos - StartPos).normalized;
                    }
                }
                else
                {
                    if (SantaTimer > 30)
                    {
                        SantaRest = false;
                        SantaTimer = 0;
                        Santa.gameObject.SetActive(true);
                        EndPos = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y + UnityEngine.Random.Range(-5f, 5f), -10);
                        // With camera x at 40, Santa starts at x -30 and flies rightward; at
                        // camera x 10 he starts at 70 and flies leftward. His start height is
                        // offset by up to 30 units.
                        StartPos = new Vector3((EndPos.x > 20) ? (-30) : (70), EndPos.y + UnityEngine.Random.Range(-30f, 30f), -10);
                        Santa.gameObject.transform.position = StartPos;
                        float rot = 0;
                        // Vector2.Angle is unsigned (0 to 180), so the sign is set here. Flying
                        // right mirrors the sprite with x scale -1 and keeps a positive tilt when
                        // climbing; flying left keeps scale 1 and flips the sign.
                        if (EndPos.x > StartPos.x)
                        {
                            rot = Vector2.Angle(Vector2.right, EndPos - StartPos);
                            Santa.gameObject.transform.localScale = new Vector3(-1, 1, 1);
                            rot *= EndPos.y > StartPos.y ? 1 : -1;
                        }
                        else
                        {
                            rot = Vector2.Angle(Vector2.right, StartPos - EndPos);
                            Santa.gameObject.transform.localScale = new Vector3(1, 1, 1);
                            rot *= EndPos.y > StartPos.y ? -1 : 1;
                        }
                        Santa.gameObject.transform.rotation = Quaternion.Euler(0, 0, rot);
                    }
                }
               

            }
        }
    }

    public void OnClickSanta()
    {
        // Clicks are ignored unless a gift is available, so each appearance yields at most one
        // gift.
        if(SantaAppear)
        {
            Singleton<AnalyticsManager>.Instance.LogEvent(AnalyticsEventCategory.Xmas, "ClickSanta",string.Empty,0);
            SantaAppear = false;
            SantaRest = true;
            SantaTimer = 0;
            // Storing the click time restarts the SantaInterval wait checked in Update.
            Singleton<Player>.Instance._playerData.seasonEventData.LastGiftTime = DateTime.Now;
            Singleton<ItemBagManager>.Instance.UpdateBag(2012, 1);
            // SantaRest and the timer are reset before escaping, so the next appearance starts
            // with a full 30-second rest.
            StartCoroutine(SantaEscape());
        }
    }

    IEnumerator SantaEscape()
    {
        Santa.SetTrigger("Escape");
        yield return new WaitForSeconds(1.2f);
        // Viewport coordinates are scaled to pixels for the UI effect; for example, (0.5, 0.25) on
        // a 1920x1080 camera gives (960, 270).
        Vector3 pos = Camera.main.WorldToViewportPoint(Santa.transform.position);
        Vector3 beginPos = new Vector3(pos.x * Camera.main.pixelWidth, pos.y * Camera.main.pixelHeight, 0);
        PlayGainGiftEffect(beginPos, 1);
        yield return new WaitForSeconds(0.25f);
        Santa.gameObject.SetActive(false);
    }


    /// <summary>
    /// Shows an exclamation mark on each monster on the given tiles that has a view and an
    /// AnimalReaction child. It then removes one unit of item 2005 once per call, however many
    /// tiles or monsters were found, including for an empty list.
    /// </summary>
    public void ScareMonster(List<TileGround> tiles)
    {
        for (int i = 0; i < tiles.Count; i++)
        {
            for (int j = 0; j < tiles[i]._TileGroundData._monsters.Count; j++)
            {
                MonsterView monster = Singleton<MonsterViewManager>.Instance.GetMonsterViewByMonsterData(tiles[i]._TileGroundData._monsters[j]);
                if (monster != null)
                {
                    AnimalReaction reaction = monster.GetComponentInChildren<AnimalReaction>();
                    if (reaction != null)
                        reaction.ShowEmotion(EmotionType.ExclamationMark);
                }
            }
        }
        Singleton<ItemBagManager>.Instance.UpdateBag(2005,-1);
    }

    public void PlayGainGiftEffect(Vector3 position, int count)
    {
        GameObject gift;
        // Random.value is drawn twice, giving roughly 60% for the first prefab, 0.4 × 0.6 = 24%
        // for the second and 0.4 × 0.4 = 16% for the third.
        if (UnityEngine.Random.value > 0.4f)
        {
            gift = Instantiate(GiftPrefab1, Singleton<UIManager>.Instance.transform);
        }
        else if (UnityEngine.Random.value > 0.4f)
        {
            gift = Instantiate(GiftPrefab2, Singleton<UIManager>.Instance.transform);
        }
        else
        {
            gift = Instantiate(GiftPrefab3, Singleton<UIManager>.Instance.transform);
        }


        // PlayEffect receives the start position, the home screen energy text's position and a
        // random value between 1.5 and 2.5.
        gift.GetComponent<GainEffectIcon>().PlayEffect(position, Singleton<UIManager>.Instance.HomeScreen._EnergyText.gameObject.transform.position, UnityEngine.Random.Range(1.5f, 2.5f));
        // Scales x and y by the same random factor between 1.4 and 1.8, leaving z at 1.
        float s = UnityEngine.Random.Range(1.4f, 1.8f);
        gift.gameObject.transform.localScale = new Vector3(s, s, 1);
    }
}
