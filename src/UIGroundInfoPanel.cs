/*
 * Shows a floating info panel for one selected ground tile: its height or combined height ranges,
 * water, remaining food, toxicity and ground type, plus pooled icons pinned over each creature
 * standing on it. OpenUIWithTileGround stores the target tile and its world position, fills the
 * display and activates the panel. From then on Update re-runs UpdateUI every frame so the overlay
 * follows the camera, and it refreshes the rain and sun buttons whenever the dirty flag is set.
 * Combined tiles are handled by fetching the whole area from the Player singleton by the combine
 * centre coordinates, both for creature icons and for the eye toggle, which shows or removes
 * creature views in those tiles.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Firebase.Analytics;


public class UIGroundInfoPanel : BasicUIController
{
    public Text height;
    public Text water;
    public Text food;
    public Text Toxic;

    public Animator infoAnimator;
    public GameObject tileCenter;
    public GameObject animalIcon;
    /// <summary>
    /// Tile currently described; every refresh, button handler and the eye toggle read it, and only
    /// OpenUIWithTileGround replaces it.
    /// </summary>
    public TileGround tagetInfoTileGround;
    /// <summary>
    /// World-space anchor for the panel, converted to screen pixels on every UpdateUI so the panel
    /// tracks camera moves.
    /// </summary>
    public Vector3 TargetPosition;

    // For button
    public GameObject GridNode;
    public GameObject RainButton;
    public GameObject SunButton;
    public GameObject CombineButton;

    public Text RainButtonText;
    public Text SunButtonText;

    public Image RainButtonGraphic;
    public Image SunButtonGraphic;

    public Image RainCostGraphic;
    public Image SunCostGraphic;

    public Image GroundTypeIcon;
    /// <summary>
    /// Pool of creature marker icons. It only grows: new copies of animalIcon are added when more
    /// creatures need markers than exist. Surplus entries are deactivated rather than destroyed.
    /// </summary>
    public List<GameObject> MonsterIcon;

    public Material GrayscaleShader;
    public List<Sprite> TileGroundTypeIcon;

    /// <summary>
    /// Set when the rain and sun buttons need re-evaluating; updateButtonState clears it.
    /// </summary>
    private bool _ButtonStateDirty = false;
    /// <summary>
    /// Seconds accumulated in Update; it is only read to raise the dirty flag again once it exceeds
    /// one second.
    /// </summary>
    private float _ButtonTimer = 0;

    // For MonsterEye
    public Button MonsterEyeButton;
    public Sprite CloseEyeSprite;
    public Sprite OpenEyeSprite;
    /// <summary>
    /// Whether creature views are currently shown for the target tile; reset to false on each
    /// OpenUIWithTileGround.
    /// </summary>
    private bool IsMonsterEyeOpen = false;

    public void OpenUIWithTileGround(TileGround data, Vector3 position)
    {
        tagetInfoTileGround = data;
        TargetPosition = position;
        // The display is filled before the panel is activated, so the first visible frame already
        // shows the new tile.
        UpdateUI();

        // The previous active state decides whether the enter animation plays: reopening on
        // another tile while the panel is visible swaps the content without replaying it.
        var cur = this.gameObject.activeSelf;
        this.gameObject.SetActive(true);
        if(cur == false)
            infoAnimator.SetTrigger("playEnterAnimation");

        // Forces the rain and sun buttons to be re-evaluated on the next Update for the new tile.
        _ButtonStateDirty = true;

        if(Singleton<GameController>.Instance.CurrentGameState == GameState.EGS_Gameplay)
        Singleton<CloudManager>.Instance.talkWhenShowTileState(tagetInfoTileGround);

        //Hide Monster Info
        IsMonsterEyeOpen = false;
        // Only the sprite and the flag are reset here; this method makes no MonsterViewManager
        // call.
        MonsterEyeButton.image.sprite = CloseEyeSprite;
    }

    public bool isOpened()
    {
        return this.gameObject.activeSelf;
    }

    private void UpdateUI()
    {
        // Update center pos
        Vector3 center = Camera.main.WorldToViewportPoint(TargetPosition);
        tileCenter.transform.position = new Vector3(center.x * Camera.main.pixelWidth, center.y * Camera.main.pixelHeight, 0);

        // A combine centre shows every height found across its combined area, with consecutive
        // heights folded into ranges.
        if (tagetInfoTileGround._TileGroundData.IsCombineCenter)
        {
            //Combine

            bool[] Layer = new bool[20];
            // Layer[h] marks that some tile in the area has height h; heights are used directly as
            // indexes into this 20-entry array.
            var Area = Singleton<Player>.Instance.GetCombineTileArea(tagetInfoTileGround._TileGroundData.CombineCenter_coorX, tagetInfoTileGround._TileGroundData.CombineCenter_coorY);
            for(int i=0; i < Area.Count; i++)
            {
                Layer[Area[i]._Height] = true;
            }

            string LevelShowstr = string.Empty;
            bool preGround = false;

            // Writes each run of marked heights as its start, plus "-end" when the run is longer
            // than one. For heights {2,3,4,7}: i=2 writes "2"; i=3 adds nothing because Layer[4]
            // is still set; i=4 adds "-4" because Layer[5] is clear; i=7 adds ",7". The result is
            // "2-4,7", and a single height 5 gives just "5".
            for(int i=0; i < Layer.Length-1; i++)
            {
                if(Layer[i] == true)
                if (preGround == false)
                {
                    if (LevelShowstr.Length != 0)
                        LevelShowstr = LevelShowstr + ",";

                    LevelShowstr = LevelShowstr + i;
                }
                else
                {
                        if (Layer[i + 1] == false)
                        {
                            LevelShowstr = LevelShowstr + "-" + i;
                        }
                }
                // Remembers whether the previous height was marked, which decides between opening
                // a new entry and possibly closing a range.
                preGround = Layer[i];
            }

            height.text = LevelShowstr;
        }
        else
        {
            height.text = tagetInfoTileGround._Height.ToString();
        }
            
        water.text = tagetInfoTileGround._TileGroundData._Water.ToString();

        int foodRest = tagetInfoTileGround.GetRestFoodOnGround();
        // Negative remaining food is shown as 0.
        if (foodRest < 0)
            foodRest = 0;
        food.text = foodRest.ToString();

        Toxic.text = tagetInfoTileGround._TileGroundData._Toxic.ToString();

        // The icon changes only when the ground type's enum value indexes into TileGroundTypeIcon;
        // otherwise the previous sprite stays.
        if (TileGroundTypeIcon.Count > (int)tagetInfoTileGround._TileGroundData._CurrentGroundType)
            GroundTypeIcon.sprite = TileGroundTypeIcon[(int)tagetInfoTileGround._TileGroundData._CurrentGroundType];

        // Number of icons used so far in this refresh; it also serves as the index of the next
        // pooled icon to reuse.
        int MonsterCount = 0;

        // Any tile that belongs to a combined area, centre or not, lists creatures from every tile
        // in that area.
        if(tagetInfoTileGround._TileGroundData.IsCombineGround || tagetInfoTileGround._TileGroundData.IsCombineCenter)
        {
            //Combine Gound

            var Area = Singleton<Player>.Instance.GetCombineTileArea(tagetInfoTileGround._TileGroundData.CombineCenter_coorX, tagetInfoTileGround._TileGroundData.CombineCenter_coorY);
            GameObject CurIcon = null;
            for (int j = 0; j < Area.Count; j++)
            {
                for (int i = 0; i < Area[j]._TileGroundData._monsters.Count; i++)
                {
                    // Creatures without a view get no icon and do not use up a pool slot.
                    MonsterView view = Singleton<MonsterViewManager>.Instance.GetMonsterViewByMonsterData(Area[j]._TileGroundData._monsters[i]);

                    if (view == null)
                        continue;

                    // Reuses the pooled icon at MonsterCount when one exists. The null-collider
                    // test comes first, so such creatures never get an icon, even when the pool
                    // would need to grow.
                    if (MonsterIcon.Count > MonsterCount || view._TouchCollider == null)
                    {
                        // On a null collider this logs and skips the creature: it gets no icon.
                        if (view._TouchCollider == null)
                        {
                            Debug.LogError("TouchCollider not assign , ID :" + view._monsterData._MonsterID);
                            continue;
                        }
                        else
                        {
                            CurIcon = MonsterIcon[MonsterCount];
                            CurIcon.SetActive(true);
                        }
                    }
                    else if (MonsterIcon.Count <= MonsterCount)
                    {
                        // Expension
                        var newIcon = Instantiate(animalIcon, this.transform);
                        // The pool is used up, so a new icon is parented to this panel, kept for
                        // later refreshes and used now.
                        MonsterIcon.Add(newIcon);
                        CurIcon = newIcon;
                    }

                    // The icon sits over the creature's touch collider, converted to screen pixels
                    // the same way as the tile centre.
                    Vector3 MonsterPosition = Camera.main.WorldToViewportPoint(view._TouchCollider.transform.position);
                    CurIcon.transform.position = new Vector3(MonsterPosition.x * Camera.main.pixelWidth, MonsterPosition.y * Camera.main.pixelHeight, 0);
                    MonsterCount++;
                }
            }
        }    
        else
        { 

            // Same placement as the combined branch, but only for creatures on the target tile
            // itself.
            GameObject CurIcon = null;
            for (int j = 0; j < tagetInfoTileGround._TileGroundData._monsters.Count; j++)
            {
                MonsterView view = Singleton<MonsterViewManager>.Instance.GetMonsterViewByMonsterData(tagetInfoTileGround._TileGroundData._monsters[j]);

                if (view == null)
                    continue;

                if (MonsterIcon.Count > MonsterCount || view._TouchCollider == null)
                {
                    if (view._TouchCollider == null)
                    {
                        Debug.LogError("TouchCollider not assign , ID :" + view._monsterData._MonsterID);
                        continue;
                    }
                    else
                    {
                        CurIcon = MonsterIcon[MonsterCount];
                        CurIcon.SetActive(true);
                    }
                }
                else if (MonsterIcon.Count <= MonsterCount)
                {
                    // Expension
                    var newIcon = Instantiate(animalIcon, this.transform);
                    MonsterIcon.Add(newIcon);
                    CurIcon = newIcon;
                }


                Vector3 MonsterPosition = Camera.main.WorldToViewportPoint(view._TouchCollider.transform.position);
                CurIcon.transform.position = new Vector3(MonsterPosition.x * Camera.main.pixelWidth, MonsterPosition.y * Camera.main.pixelHeight, 0);

                MonsterCount++;
            }
        }

        // Set incative by count
        for(int j = MonsterIcon.Count-1; j >= MonsterCount; j--)
        {
            // Icons from MonsterCount upward were not used in this refresh; for example, with 5
            // pooled icons and 2 creatures, indexes 4 down to 2 are hidden.
            MonsterIcon[j].SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The whole display is rebuilt every frame so values and icon positions stay in step with
        // the game and the camera.
        UpdateUI();
        _ButtonTimer += Time.deltaTime;
        // Check state by timer or event
        if (_ButtonStateDirty)
        {
            updateButtonState();
        }
        else
        {
            // Polling state check
            if(_ButtonTimer > 1)
            {
                // _ButtonTimer is never reset in this class. After the first second, the flag is
                // raised on every frame that finds it clear, so the button state refreshes every
                // other frame.
                _ButtonStateDirty = true;
            }
        }
    }

    // button callback
    public void OnClickRain()
    {
        // Rain() reports the outcome as an ERROR_CODE. Only SUCCESS triggers the animation and the
        // tutorial hook; the other handled codes show localized feedback at the pointer.
        var result = tagetInfoTileGround.Rain();
        if(result == ERROR_CODE.SUCCESS)
        {
            tagetInfoTileGround.PlayRainAnimation();
            // The newbie manager is optional; when none is assigned, the tutorial step is skipped.
            if (Singleton<GameController>.Instance.newbieManager)
                Singleton<GameController>.Instance.newbieManager.OnFirstRain(tagetInfoTileGround);
        }

        if (result == ERROR_CODE.ENERGY_NOT_ENOUGH)
        {

            string test = Singleton<TableManager>.Instance._LocalizationTextTable[2019].textDic[Singleton<Player>.Instance._CurrentLanguage];
            // The message is the localization entry for this code in the player's current
            // language, placed at the world point under the pointer.
            Singleton<UIManager>.Instance.setTextmessage(Camera.main.ScreenToWorldPoint(Input.mousePosition), test);

            // The lack-of-energy cloud line is suppressed during the opening state.
            if(Singleton<GameController>.Instance._CurrentGameState != GameState.EGS_Opening)
                Singleton<CloudManager>.Instance.talkWhenLackOfEnergy();
        }
        else if (result == ERROR_CODE.UPPERBOUND)
        {
            string test = Singleton<TableManager>.Instance._LocalizationTextTable[2014].textDic[Singleton<Player>.Instance._CurrentLanguage];
            Singleton<UIManager>.Instance.setTextmessage(Camera.main.ScreenToWorldPoint(Input.mousePosition), test);
        }
    }

    public void OnClickCombine()
    {

    }

    public void OnClickSun()
    {
        // Mirrors OnClickRain: Sun() gives the result code, and SUCCESS plays the sun animation
        // and calls the same tutorial hook.
        var result = tagetInfoTileGround.Sun();
        if (result == ERROR_CODE.SUCCESS)
        {
            tagetInfoTileGround.PlaySunAnimation();
            if (Singleton<GameController>.Instance.newbieManager)
                Singleton<GameController>.Instance.newbieManager.OnFirstRain(tagetInfoTileGround);
        }
        if (result == ERROR_CODE.ENERGY_NOT_ENOUGH)
        {
            string test = Singleton<TableManager>.Instance._LocalizationTextTable[2019].textDic[Singleton<Player>.Instance._CurrentLanguage];
            Singleton<UIManager>.Instance.setTextmessage(Camera.main.ScreenToWorldPoint(Input.mousePosition), test);
            
            if (Singleton<GameController>.Instance._CurrentGameState != GameState.EGS_Opening)
                Singleton<CloudManager>.Instance.talkWhenLackOfEnergy();
        }
        else if (result == ERROR_CODE.LOWERBOUND)
        {
            // A LOWERBOUND result shows its own localized message; codes not handled here produce
            // no feedback.
            string test = Singleton<TableManager>.Instance._LocalizationTextTable[2035].textDic[Singleton<Player>.Instance._CurrentLanguage];
            Singleton<UIManager>.Instance.setTextmessage(Camera.main.ScreenToWorldPoint(Input.mousePosition), test);
        }
    }

    private void updateButtonState()
    {
        // Cleared first, so the next refresh happens only when opening a tile or the timer in
        // Update raises the flag again.
        _ButtonStateDirty = false;
        // With no target tile, the grid node and both buttons are hidden and nothing else is
        // updated.
        if(tagetInfoTileGround == null)
        {
            GridNode.SetActive(false);
            RainButton.SetActive(false);
            SunButton.SetActive(false);
            return;
        }

        // Rain shows as active with its energy cost only while the tile has a positive water
        // requirement. Otherwise the cost is blanked and both graphics use the grayscale material.
        if (tagetInfoTileGround.GetRainWaterRequirement() > 0)
        {
            RainButtonText.text = tagetInfoTileGround.GetRainEnergyRequirement().ToString();
            RainButtonGraphic.material = null;
            RainCostGraphic.material = null;
        }
        else
        {
            RainButtonText.text = " ";
            RainButtonGraphic.material = GrayscaleShader;
            RainCostGraphic.material = GrayscaleShader;
        }

        // Sun button visibility follows the player's SunAvailable flag, and its cost is refreshed
        // only while the button is visible.
        SunButton.SetActive(Singleton<Player>.Instance._playerData.SunAvailable);
        if (SunButton.activeSelf)
        {
            // sun
            if (tagetInfoTileGround._TileGroundData._Water > 1)
            {
                SunButtonText.text = tagetInfoTileGround.GetSunEnergyRequirement().ToString();
                SunButtonGraphic.material = null;
                SunCostGraphic.material = null;
            }
            else
            {
                SunButtonText.text = " ";
                SunButtonGraphic.material = GrayscaleShader;
                SunCostGraphic.material = GrayscaleShader;
            }
        }
    }


    // Button Logic

    public void OnClickMonsterEye()
    {
        if (tagetInfoTileGround == null)
            return;

        // The flag flips before branching, so each click alternates between showing and removing
        // creature views.
        IsMonsterEyeOpen = !IsMonsterEyeOpen;

        // Only IsCombineGround is tested here, while UpdateUI also treats IsCombineCenter as
        // combined.
        if(tagetInfoTileGround._TileGroundData.IsCombineGround)
        {
            // If is combine , open all ground
            var Area = Singleton<Player>.Instance.GetCombineTileArea(tagetInfoTileGround._TileGroundData.CombineCenter_coorX, tagetInfoTileGround._TileGroundData.CombineCenter_coorY);
            // Applies the toggle to every tile of the combined area found from the centre
            // coordinates.
            if (IsMonsterEyeOpen == false)
            {
                MonsterEyeButton.image.sprite = CloseEyeSprite;
                foreach (var ground in Area)
                {
                    Singleton<MonsterViewManager>.Instance.RemoveAllViewInTile(ground);
                }
            }
            else
            {
                MonsterEyeButton.image.sprite = OpenEyeSprite;
                foreach (var ground in Area)
                {
                    Singleton<MonsterViewManager>.Instance.ShowAllViewInTile(ground);
                }
            }
        }
        else
        {
            // if normal ground
            if (IsMonsterEyeOpen == false)
            {
                MonsterEyeButton.image.sprite = CloseEyeSprite;
                Singleton<MonsterViewManager>.Instance.RemoveAllViewInTile(tagetInfoTileGround);
            }
            else
            {
                MonsterEyeButton.image.sprite = OpenEyeSprite;
                Singleton<MonsterViewManager>.Instance.ShowAllViewInTile(tagetInfoTileGround);
            }
        }
    }
}
